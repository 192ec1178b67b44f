// Stand-in for the Unity player's frame loop: the messages Unity sends (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Instantiate, Destroy and blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in-only entry, used by the Player and tests alone.</summary>
    public static class StandIn
    {
        /// <summary>Raised once a frame after LateUpdate; DOTween and UniRx advance on it.</summary>
        public static event Action Frame;
        /// <summary>Exceptions thrown by the game's code inside messages and coroutines (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void RegisterScene(string name, Action build)
        {
            if (!SceneManager.builders.ContainsKey(name)) SceneManager.builderNames.Add(name);
            SceneManager.builders[name] = build;
        }
        /// <summary>What a prefab that is not shipped holds, as the Inspector set it: called on its blank placeholder.</summary>
        public static void RegisterPrefab(string name, Action<GameObject> fill) { prefabs[name] = fill; }
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Runtime.Frame(); }
        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Runtime.Frame(); }
            return condition();
        }
        /// <summary>Lets the other stand-ins drop what they keep between frames.</summary>
        internal static event Action Resetting;
        public static void Reset()
        {
            Resetting?.Invoke();
            Runtime.Reset();
            prefabs.Clear();
            Frame = null;
            Exceptions.Clear();
        }
        internal static void RaiseFrame() { Frame?.Invoke(); }
    }

    internal static class Runtime
    {
        internal static Scene SceneForNewObjects = Scene.None;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<(float time, Action action)> delayed = new List<(float, Action)>();
        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); behaviours.Clear(); pendingStart.Clear(); running.Clear(); destroyQueue.Clear();
            operations.Clear(); delayed.Clear(); invokes.Clear();
            SceneManager.Reset();
            SceneForNewObjects = Scene.None;
            Time.Reset();
        }

        // ---- hierarchy bookkeeping
        internal static void Register(GameObject go) { if (!go.sceneRef.IsAsset) roots.Add(go); }
        internal static void RootRemoved(GameObject go) { roots.Remove(go); }
        internal static void RootAdded(GameObject go)
        {
            if (go.sceneRef.IsAsset) return;
            if (!roots.Contains(go)) roots.Add(go);
        }
        internal static int RootIndex(GameObject go) { return roots.Where(r => r.sceneRef == go.sceneRef).ToList().IndexOf(go); }
        internal static IEnumerable<GameObject> SceneRoots() { return roots.Where(r => !r.destroyed).ToArray(); }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var root in SceneRoots())
                foreach (var g in root.SelfAndDescendants(includeInactive))
                {
                    if (type.IsInstanceOfType(g)) { yield return g; continue; }
                    foreach (var c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
        }

        // ---- messages
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name + "/" + argCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethod);
            methodCache[key] = m;
            return m;
        }
        /// <summary>Calls a message by name; an IEnumerator result is started as a coroutine unless asked for.</summary>
        internal static object InvokeMethod(MonoBehaviour mb, string name, object arg, bool returnEnumerator)
        {
            MethodInfo m = arg != null ? FindMethod(mb.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) args = new[] { arg };
            else
            {
                m = FindMethod(mb.GetType(), name, 0);
                if (m == null && arg == null) { m = FindMethod(mb.GetType(), name, 1); if (m != null) args = new object[] { m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null }; }
                if (m == null) return null;
            }
            object result = Guard(() => m.Invoke(mb, args));
            if (result is IEnumerator e && !returnEnumerator && mb.go != null && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            return result;
        }
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg, bool anyArity)
        {
            if (FindMethod(mb.GetType(), name, 0) == null && FindMethod(mb.GetType(), name, 1) == null) return false;
            InvokeMethod(mb, name, arg, false);
            return true;
        }
        static void Send(MonoBehaviour mb, string message)
        {
            if (FindMethod(mb.GetType(), message, 0) != null) InvokeMethod(mb, message, null, false);
        }
        internal static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
                StandIn.Exceptions.Add(e);
                Debug.LogException(e);
                return null;
            }
        }

        // ---- life cycle
        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.go != null && !mb.go.destroyed && !mb.go.sceneRef.IsAsset && mb.go.activeInHierarchy; }
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            KeepCodeArrays(mb);
            if (Live(mb)) Awaken(mb);
        }
        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            FillPlaceholders(mb);
            Send(mb, "Awake");
            if (mb.enabled && Live(mb)) { Send(mb, "OnEnable"); if (!mb.started) pendingStart.Add(mb); }
        }
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.sceneRef.IsAsset) return;
            foreach (var g in Subtree(go, active))
                foreach (var c in g.components.ToArray())
                {
                    if (active && c is Animator animator && animator.enabled) animator.EnterDefaultState();
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (active)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb.enabled && Live(mb)) { Send(mb, "OnEnable"); if (!mb.started) pendingStart.Add(mb); }
                    }
                    else
                    {
                        foreach (var co in mb.coroutines.ToArray()) co.Stop();
                        if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    }
                }
        }
        /// <summary>The objects whose activeInHierarchy follows go's: go and the descendants that are active themselves.</summary>
        static List<GameObject> Subtree(GameObject go, bool active)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeSelfFlag) Walk(t.gameObject);
            }
            Walk(go);
            return list;
        }
        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken) return;
            if (enabled) { Send(mb, "OnEnable"); if (!mb.started) pendingStart.Add(mb); }
            else Send(mb, "OnDisable");
        }
        internal static void OnBecameScene(GameObject go)
        {
            if (!roots.Contains(go) && go.transform.parent == null) roots.Add(go);
            if (!go.activeInHierarchy) return;
            foreach (var g in Subtree(go, true))
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken) Awaken(mb);
        }

        // ---- blank placeholders for serialized fields nothing set (see README)
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly)) if (IsSerialized(f)) yield return f;
        }
        static void KeepCodeArrays(MonoBehaviour mb)
        {
            mb.codeArrays = new Dictionary<string, object>();
            foreach (var f in SerializedFields(mb.GetType())) if (f.FieldType.IsArray) mb.codeArrays[f.Name] = f.GetValue(mb);
        }
        const int PlaceholderDepth = 2;
        static void FillPlaceholders(MonoBehaviour mb)
        {
            if (mb.go.placeholderDepth >= PlaceholderDepth) return;
            foreach (var f in SerializedFields(mb.GetType()))
            {
                var type = f.FieldType;
                // An array the code made with a length holds what the prefab set in it: its empty slots get
                // placeholders. An array a scene or prefab set is left as it was set.
                if (type.IsArray && type.GetArrayRank() == 1 && f.GetValue(mb) is Array arr && mb.codeArrays != null
                    && mb.codeArrays.TryGetValue(f.Name, out var own) && ReferenceEquals(own, arr) && typeof(Object).IsAssignableFrom(type.GetElementType()) && !type.GetElementType().IsAbstract)
                    for (int i = 0; i < arr.Length; i++)
                        if (!(arr.GetValue(i) as Object)) arr.SetValue(Placeholder(type.GetElementType(), f.Name + i, mb.go), i);
                if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || f.GetValue(mb) as Object) continue;
                // Unity leaves a reference field that nothing set as null (it compares equal to
                // null), but this stub puts a blank object there, so a null check on such a field
                // sees a value.
                f.SetValue(mb, Placeholder(type, f.Name, mb.go));
            }
        }
        internal static Object Placeholder(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name) { placeholder = true, placeholderDepth = owner.placeholderDepth + 1 };
                g.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return g;
                return g.GetComponent(type);
            }
            try { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; }
            catch (MissingMethodException) { return null; }
        }

        // ---- destroy
        internal static void MarkForDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.sceneRef.IsAsset) ActivationChanged(go, false);
                foreach (var g in go.SelfAndDescendants(true).Reverse().ToList())
                {
                    foreach (var c in g.components.ToArray()) KillComponent(c);
                    g.destroyed = true;
                }
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is Behaviour b && c is MonoBehaviour mb && mb.awoken && b.enabled && Live(mb)) Send(mb, "OnDisable");
                KillComponent(c);
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in mb.coroutines.ToArray()) co.Stop();
                invokes.RemoveAll(i => i.target == mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
                pendingStart.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- Instantiate
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var prev = SceneForNewObjects;
            SceneForNewObjects = Scene.Asset;
            GameObject clone;
            try { clone = CopyHierarchy(srcGo, map); }
            finally { SceneForNewObjects = prev; }
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var copy in map.Values) if (copy is MonoBehaviour cmb) KeepCodeArrays(cmb);
            var t = clone.transform;
            if (parent != null) t.SetParent(parent, worldSpace);
            else { clone.SetSceneRecursive(SceneForNewObjects); RootAdded(clone); }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            return map[original];
        }
        static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { activeSelfFlag = src.activeSelfFlag, tag = src.tag, layer = src.layer, placeholder = src.placeholder, placeholderDepth = src.placeholderDepth };
            map[src] = g;
            map[src.transform] = g.transform;
            CopyFields(src.transform, g.transform, map);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                if (c is Behaviour b) ((Behaviour)nc).enabledRaw = b.enabled;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                var cg = CopyHierarchy(child.gameObject, map);
                cg.transform.parentRef = g.transform;
                g.transform.children.Add(cg.transform);
            }
            foreach (var c in g.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    if (engine && !f.FieldType.IsValueType && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray
                        && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))) continue;
                    if (!CopyValue(f.GetValue(from), f.FieldType, map, 0, out var v)) continue;
                    if (f.IsInitOnly && !engine) continue;
                    f.SetValue(to, v);
                }
            }
        }
        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field of a [Serializable] class type stays null on the copy here, whereas
            // Unity's serializer, which keeps no null for such classes, gives the clone a new
            // instance.
            if (value == null || value is string || type.IsPrimitive || type.IsEnum) return true;
            if (value is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            // Nested values stop being copied at depth 8 here, while Unity's serializer goes down
            // to depth 10.
            if (depth > 7) return false;
            // Unity does not serialize multidimensional arrays, so its clone does not receive
            // them, but this stub copies them over with Clone.
            if (value is Array multi && multi.Rank > 1) { result = multi.Clone(); return true; }
            if (value is Array arr)
            {
                var et = arr.GetType().GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) if (CopyValue(arr.GetValue(i), et, map, depth + 1, out var e)) copy.SetValue(e, i);
                result = copy; return true;
            }
            var vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)value) { CopyValue(item, et, map, depth + 1, out var e); list.Add(e); }
                result = list; return true;
            }
            if (vt.IsValueType && vt.Assembly == typeof(Object).Assembly) return true;
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(vt) || vt.Assembly == typeof(Object).Assembly) return false;
            object inst = vt.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            if (!vt.IsValueType) try { inst = Activator.CreateInstance(vt, true); } catch (MissingMethodException) { }
            for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && CopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out var fv)) f.SetValue(inst, fv);
            result = inst;
            return true;
        }

        // ---- coroutines
        internal static void StartCoroutine(Coroutine co)
        {
            running.Add(co);
            Advance(co);
        }
        static void Advance(Coroutine co)
        {
            co.waitingOn = null; co.endOfFrame = false; co.resumeTime = 0f;
            while (!co.done)
            {
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.Stop(); break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { StandIn.Exceptions.Add(e); Debug.LogException(e); co.Stop(); break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); break; }
                    continue;
                }
                object y = top.Current;
                co.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: co.resumeTime = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    case Coroutine other: co.waitingOn = other; return;
                    case AsyncOperation op: co.waitingOn = op; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
            running.Remove(co);
        }
        static bool Ready(Coroutine co)
        {
            if (co.endOfFrame) return false;
            if (co.waitingOn is Coroutine other) return other.done;
            if (co.waitingOn is AsyncOperation op) return op.isDone;
            if (co.resumeTime > 0f) return Time.time >= co.resumeTime;
            return Time.frameCount > co.yieldFrame;
        }

        // ---- Invoke, delayed actions, async operations
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && (method == null || i.method == method)); }
        internal static void Delay(float seconds, Action action) { delayed.Add((Time.time + seconds, action)); }
        internal static void AddOperation(AsyncOperation op) { operations.Add(op); }

        // ---- one frame
        internal static void Frame()
        {
            Time.Advance();
            foreach (var op in operations.ToArray())
                if (op.poll == null || (bool)(Guard(() => op.poll()) ?? true)) { operations.Remove(op); op.MarkDone(); }

            foreach (var mb in pendingStart.ToArray())
            {
                pendingStart.Remove(mb);
                if (mb.started || !Live(mb) || !mb.enabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            // No FixedUpdate is ever sent and nothing steps physics in this stub, while Unity
            // calls FixedUpdate on its own fixed timestep ahead of Update.
            foreach (var mb in behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled && Live(mb)) Send(mb, "Update");

            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                if (inv.repeat > 0f) inv.time += Math.Max(inv.repeat, 0.0001f); else invokes.Remove(inv);
                if (!inv.target.destroyed) InvokeMethod(inv.target, inv.method, null, false);
            }
            foreach (var d in delayed.Where(d => d.time <= Time.time).ToArray()) { delayed.Remove(d); Guard(() => { d.action(); return null; }); }

            foreach (var co in running.ToArray()) if (!co.done && Ready(co)) Advance(co);
            running.RemoveAll(c => c.done);

            foreach (var mb in behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled && Live(mb)) Send(mb, "LateUpdate");
            Guard(() => { StandIn.RaiseFrame(); return null; });

            foreach (var co in running.ToArray()) if (!co.done && co.endOfFrame) { co.endOfFrame = false; Advance(co); }

            // Destroy takes effect here, after the end-of-frame coroutines have run. Unity
            // destroys after the Update loop and before rendering, so its WaitForEndOfFrame code
            // no longer sees the destroyed objects.
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }
    }
}
