/*
 * Declares JsonUtility-serializable shapes for API replies. A Response holds apiVersion plus task,
 * error and data sections, and Data carries a typed value, an item list, paging counts and balance
 * fields. Constructors pre-create the nested objects, so a newly built instance has no null
 * sections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Response
{
    public Response() {
        error = new Error();
        data = new Data();
        task = new Task();

    }
    public string apiVersion;
    public Task task;
    public Error error;
    public Data data;
    public static Response Deserlize(string data) {
        // Malformed JSON makes JsonUtility throw ArgumentException; here it becomes null, so
        // callers must null-check, while the other Deserlize helpers let it propagate.
        try
        {
            return JsonUtility.FromJson<Response>(data);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}

[Serializable]
public class Version
{
    public string android;
    public string ios;

    public static Version Deserlize(string data)
    {
        return JsonUtility.FromJson<Version>(data);
    }
}

[Serializable]
public class Data
{

    public Data()
    {
        items = new List<Items>();
        value = new Value();
    }
    public string type;
    public Value value;
    public System.Collections.Generic.List<Items> items;
    public int pageIndex;
    public int pageSize;
    public int totalItems;
    public int totalPages;
    public int balance;
    public string currency;
    public string nextLink;
    public string previousLink;
    public static Data Deserlize(string data) {
        return JsonUtility.FromJson<Data>(data);
    }
}
