// Stand-in for the Tenjin attribution SDK (Tenjin, BaseTenjin), an ad attribution service: one instance
// per API key; opting in is only logged.
using System.Collections.Generic;
using UnityEngine;

public class BaseTenjin
{
    public void OptIn() => Debug.Log("Tenjin: opted in");
}

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!instances.TryGetValue(apiKey, out var instance)) instances[apiKey] = instance = new BaseTenjin();
        return instance;
    }
}
