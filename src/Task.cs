using System;
using UnityEngine;

/// <summary>
/// JsonUtility reads and writes the TaskStatus enum as its integer value.
/// </summary>
[Serializable]
public class Task
{
    public string label;
    public TaskStatus status;
    public int progress;

    //Here's a static method that converts a JSON string into an instance of this class...
    public static Task Deserlize(string data) { return JsonUtility.FromJson<Task>(data); }
}
