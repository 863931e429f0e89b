// Stand-in for the Easy Save 2 plug-in (ES2): the public fields that T declares are saved as JSON
// in a file named by the key under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static string PathOf(string key) { return Path.Combine(Application.persistentDataPath, key); }
    static FieldInfo[] Fields<T>() { return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly); }

    public static bool Exists(string key) { return File.Exists(PathOf(key)); }

    public static void Save<T>(T data, string key)
    {
        var values = new Dictionary<string, object>();
        foreach (FieldInfo f in Fields<T>()) values[f.Name] = f.GetValue(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
    }

    /// <summary>For a component type: a new GameObject holding that component, its fields read back
    /// from the file.</summary>
    public static T Load<T>(string key) where T : Component
    {
        T c = new GameObject(typeof(T).Name).AddComponent<T>();
        var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PathOf(key)));
        foreach (FieldInfo f in Fields<T>())
            if (values.TryGetValue(f.Name, out JsonElement v)) f.SetValue(c, v.Deserialize(f.FieldType));
        return c;
    }
}
