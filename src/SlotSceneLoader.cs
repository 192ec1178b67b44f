using UnityEngine;

/// <summary>
/// Where the current slot's assets come from: shipped in Resources under EmbeddedPath (an
/// embedded slot), or from its downloaded asset bundle.
/// </summary>
public static class SlotSceneLoader
{
    public static bool IsEmbedded;

    /// <summary>
    /// The Resources folder of an embedded slot, such as "Slots/slot007/".
    /// </summary>
    public static string EmbeddedPath = string.Empty;

    /// <summary>
    /// Loads an asset of the slot by its file name, such as "PayInfo7.prefab". Resources paths
    /// take no extension, so it is dropped for an embedded slot.
    /// </summary>
    public static T GetAsset<T>(string name) where T : Object
    {
        if (IsEmbedded)
        {
            string path = System.IO.Path.ChangeExtension(name, null);
            return Resources.Load<T>(EmbeddedPath + path);
        }
        return AssetBundleManager.singleton.GetAsset<T>(name);
    }
}
