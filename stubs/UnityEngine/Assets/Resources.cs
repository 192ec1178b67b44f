// Stand-in for UnityEngine.Resources: loads from the folder "Resources" next to the running assembly.
// A TextAsset comes from path.txt/.csv/.json/.bytes; a ScriptableObject from path.json (fields filled by
// Newtonsoft; for an untyped load the JSON names its class under "$type"). Art, sound and prefabs are not
// shipped: they load as blank placeholders (see Placeholders). A data asset not shipped loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".bytes" };
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (loaded.TryGetValue((path, systemTypeInstance), out asset) && asset) return asset;
            asset = FromFile(Path.Combine(Folder, path), systemTypeInstance) ?? Placeholders.Make(systemTypeInstance, path);
            if (asset != null) loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }

        /// <summary>The shipped files of the folder at path; an atlas or folder not shipped has none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.ChangeExtension(f, null)).Distinct().OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>The asset shipped at file (without extension) as type, or null.</summary>
        internal static Object FromFile(string file, Type type)
        {
            string found = TextExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
            if (found == null) return null;
            string name = Path.GetFileNameWithoutExtension(found);
            if (found.EndsWith(".json") && type != typeof(TextAsset))
            {
                string json = File.ReadAllText(found);
                Type soType = type;
                if (!typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    string typeName = (string)JObject.Parse(json)["$type"];
                    soType = typeName == null ? null : FindType(typeName);
                }
                if (soType != null && typeof(ScriptableObject).IsAssignableFrom(soType) && type.IsAssignableFrom(soType))
                {
                    var so = ScriptableObject.CreateInstance(soType);
                    JsonConvert.PopulateObject(json, so);
                    so.name = name;
                    return so;
                }
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(File.ReadAllBytes(found)) { name = name };
        }

        static Type FindType(string name)
        {
            return Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }
    }

    /// <summary>Blank assets in place of those not shipped (see README, "Blank placeholders").</summary>
    internal static class Placeholders
    {
        internal static Object Make(Type type, string path)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.NewAsset(name);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.NewAsset(name).GetComponent(type);
            if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
