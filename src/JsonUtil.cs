/*
 * Thin wrappers over Json.NET that convert objects to and from JSON strings.
 */
using UnityEngine;
using Newtonsoft.Json;

public static class JsonUtil
{
    public static T Deserialize<T>(string js) where T : class
    {
        // A null string returns null instead of being passed to Json.NET.
        if (null == js)
            return null;
        return JsonConvert.DeserializeObject<T>(js);
    }

    public static object Deserialize(string js)
    {
        return JsonConvert.DeserializeObject(js);
    }

    public static string Serialize(object js)
    {
        return JsonConvert.SerializeObject(js);
    }
}
