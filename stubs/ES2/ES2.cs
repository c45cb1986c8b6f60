// Stand-in for Easy Save 2's ES2 class: typed values by key in one JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static Dictionary<string, JsonElement> mStore;
    static string mPath;

    static ES2()
    {
        EngineHost.WorldReset += () => { mStore = null; mPath = null; };
    }

    /// <summary>
    /// Every identifier, a ?tag= part included, is one key in this single ES2.json; Easy Save 2
    /// reads it as a file name plus an optional tag.
    /// </summary>
    static Dictionary<string, JsonElement> Store
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, "ES2.json");
            if (mStore == null || mPath != path)
            {
                mPath = path;
                mStore = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
            }
            return mStore;
        }
    }

    public static bool Exists(string identifier)
    {
        return Store.ContainsKey(identifier);
    }

    public static T Load<T>(string identifier)
    {
        JsonElement e;
        if (!Store.TryGetValue(identifier, out e)) throw new KeyNotFoundException("ES2: no data saved as '" + identifier + "'");
        return e.Deserialize<T>();
    }

    public static void Save<T>(T data, string identifier)
    {
        Store[identifier] = JsonSerializer.SerializeToElement(data);
        Write();
    }

    public static void Delete(string identifier)
    {
        if (Store.Remove(identifier)) Write();
    }

    static void Write()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(mPath));
        File.WriteAllText(mPath, JsonSerializer.Serialize(mStore));
    }
}
