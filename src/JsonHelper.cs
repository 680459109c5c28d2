/*
 * Lets arrays pass through JsonUtility, which cannot handle a top-level array, by wrapping them in
 * an object with an Items field. Incoming JSON must therefore look like {"Items":[...]}.
 */
using System;
using UnityEngine;

public static class JsonHelper
{

        public static T[] FromJson<T>(string json)
        {
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        public static string ToJson<T> (T[] array)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper);
        }

        public static string ToJson<T>(T[] array, bool prettyPrint)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper, prettyPrint);
        }

        public static string Escape(string text)
        {
            System.Text.StringBuilder escaped = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
