/*
 * Loads a text asset from Resources once per path, then returns the cached string on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringCache
{
    Dictionary<string, string> cache = new Dictionary<string, string>();

    public string Get(string path)
    {
        string text;
        if (!cache.TryGetValue(path, out text))
        {
            text = Resources.Load<TextAsset>(path).text;
            cache[path] = text;
        }
        return text;
    }
}
