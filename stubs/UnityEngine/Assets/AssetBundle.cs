// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and Caching. A bundle is what a download
// delivered, under the name of the file; its assets are not shipped, so LoadAsset gives blank
// placeholders as Resources does (the same asset for the same name and type). Caching knows the bundles
// downloaded with a version in this run (StandIn.Reset starts a new run).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        internal AssetBundle(string name) { this.name = name; }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        internal Object LoadAsset(string name, Type type)
        {
            Object asset;
            if (assets.TryGetValue((name, type), out asset) && asset) return asset;
            asset = Placeholders.Make(type, System.IO.Path.GetFileNameWithoutExtension(name));
            if (asset != null) assets[(name, type)] = asset;
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset(name, typeof(T))); }
    }

    /// <summary>Done on the next frame the loop polls it.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset) : base(() => true) { this.asset = asset; }
        public Object asset { get; }
    }

    public static class Caching
    {
        static readonly HashSet<(string, int)> cached = new HashSet<(string, int)>();
        static Caching() { StandIn.Resetting += cached.Clear; }
        internal static void Add(string url, int version) { cached.Add((url, version)); }
        public static bool IsVersionCached(string url, int version) { return cached.Contains((url, version)); }
    }
}
