using System;
using UnityEngine;

/// <summary>
/// Describes one server call: the target node, a body string, an interupt flag and a timeout.
/// </summary>
[Serializable]
public class Request
{
    public string requestNode;
    public string body;
    public bool interupt;
    public float timeout;

    //Here's a static method that converts a JSON string into an instance of this class...
    public static Request Deserlize(string data) { return JsonUtility.FromJson<Request>(data); }

}
