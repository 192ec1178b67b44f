// Stand-in for UnityEngine's plain assets: AudioClip, Material, Shader, TextAsset, ScriptableObject,
// AnimationClip (with AnimationEvent), RuntimeAnimatorController. Blank unless loaded from a shipped file.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>No shaders are shipped: a blank one of that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        internal Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// This only runs the constructor; Unity's CreateInstance also calls the object's Awake and
        /// OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public float length { get; internal set; }
        public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
    }

    public partial class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController() { }
    }
}
