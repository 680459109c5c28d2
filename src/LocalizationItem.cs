/*
 * One translation entry that maps a lookup key to its display text.
 */
using System;
[Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
