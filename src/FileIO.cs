using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Files of the app's own folder (Application.persistentDataPath), by file name: raw bytes, or
/// objects kept as JSON.
/// </summary>
public static class FileIO
{
    private static string PathOf(string filename)
    {
        return Path.Combine(Application.persistentDataPath, filename);
    }

    public static bool Exist(string filename)
    {
        return File.Exists(PathOf(filename));
    }

    public static void Delete(string filename)
    {
        if (Exist(filename))
            File.Delete(PathOf(filename));
    }

    public static void Save(string filename, byte[] data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(PathOf(filename), data);
    }

    /// <summary>
    /// Null when the file is not there.
    /// </summary>
    public static byte[] Load(string filename)
    {
        return Exist(filename) ? File.ReadAllBytes(PathOf(filename)) : null;
    }

    public static void Serialize(string filename, object data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(filename), JsonConvert.SerializeObject(data));
    }

    /// <summary>
    /// The object Serialize kept under that name; default when the file is not there.
    /// </summary>
    public static T Deserialize<T>(string filename)
    {
        return Exist(filename) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(filename))) : default(T);
    }
}
