/*
 * Root object that JsonUtility fills from one language's JSON file.
 */
using UnityEngine;
using System;


[Serializable] 
public class LocalizationData
{
    public LocalizationItem[] items;
}
