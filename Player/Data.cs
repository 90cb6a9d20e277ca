// The project's data assets (Unity's .asset files): every src/Data file, loaded with JsonUtility into its asset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Data
{
    static readonly Dictionary<string, string> s_json = new Dictionary<string, string>();

    public static string Folder => Path.Combine(AppContext.BaseDirectory, "Data");

    // "<Type>.json" is the asset <Type> of that type, "<Type>.<Name>.json" the asset <Name>; MonoBehaviour types are scene
    // objects' inspector values (kept for Json(name)). All assets are created and registered first, then filled, so that
    // {"name":"X"} references resolve whatever the file order.
    public static void Load()
    {
        s_json.Clear();
        List<KeyValuePair<UnityEngine.Object, string>> assets = new List<KeyValuePair<UnityEngine.Object, string>>();
        string[] files = Directory.GetFiles(Folder, "*.json");
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            string key = Path.GetFileNameWithoutExtension(file);
            string json = File.ReadAllText(file);
            s_json[key] = json;
            int dot = key.IndexOf('.');
            string typeName = dot < 0 ? key : key.Substring(0, dot);
            string name = dot < 0 ? key : key.Substring(dot + 1);
            UnityEngine.Object asset = null;
            if (typeName == "RuntimeAnimatorController")
            {
                asset = new RuntimeAnimatorController();
            }
            else
            {
                Type type = typeof(GlobalDataManager).Assembly.GetType(typeName);
                if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    asset = ScriptableObject.CreateInstance(type);
                }
                else if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    Debug.LogError("Data: no asset type for " + Path.GetFileName(file));
                }
            }
            if (asset != null)
            {
                asset.name = name;
                Engine.RegisterAsset(asset);
                assets.Add(new KeyValuePair<UnityEngine.Object, string>(asset, json));
            }
        }
        foreach (KeyValuePair<UnityEngine.Object, string> a in assets)
        {
            JsonUtility.FromJsonOverwrite(a.Value, a.Key);
        }
    }

    public static T Get<T>(string name) where T : UnityEngine.Object => Engine.Asset<T>(name);

    // A data file's text by its file name without ".json" (e.g. "GlobalDataManager"), or null.
    public static string Json(string name) => s_json.TryGetValue(name, out string json) ? json : null;
}
