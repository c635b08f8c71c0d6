// Stand-in for the Unity engine's player loop: waking, frames, destruction, scene loads, copies; and the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Component> pending = new List<Component>();
        internal static int deferDepth;
        internal static int sceneToLoad = -1;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return methods[key] = m;
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                // Any message that returns IEnumerator, including Awake and Update, runs as a
                // coroutine here; Unity allows this for Start and some event messages but not for
                // Awake or Update.
                object r = m.Invoke(b, args);
                if (r is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static List<MonoBehaviour> Tree(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in go.components) if (c is MonoBehaviour b) list.Add(b);
            foreach (Transform child in go.transform.children.ToArray()) list.AddRange(Tree(child.gameObject));
            return list;
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (MonoBehaviour b in Tree(go))
            {
                if (deferDepth > 0) { if (!pending.Contains(b)) pending.Add(b); continue; }
                if (!b.awoken) Wake(b);
                else if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
            }
        }

        internal static void SleepTree(GameObject go)
        {
            foreach (MonoBehaviour b in Tree(go)) if (b.awoken && b.enabled) Call(b, "OnDisable");
            foreach (Coroutine co in coroutines) if (!co.Alive) co.done = true;
        }

        internal static void BeginBuild() { deferDepth++; }
        internal static void EndBuild()
        {
            if (--deferDepth > 0) return;
            while (pending.Count > 0)
            {
                Component[] batch = pending.ToArray();
                pending.Clear();
                foreach (Component c in batch)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
                    else Wake(c);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Transform child in go.transform.children.ToArray()) { child.parentT = null; DestroyNow(child.gameObject); }
                // Destroying a GameObject calls OnDestroy here but never OnDisable, whereas Unity
                // first calls OnDisable on the enabled scripts of an active object.
                foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy"); }
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                // A component destroyed on its own gets no OnDisable or OnDestroy call here,
                // unlike a MonoBehaviour destroyed in Unity.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.destroyed && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start and Update run each frame; LateUpdate and FixedUpdate are never called,
            // unlike in Unity's player loop.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            RunCoroutines(false);
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.time) continue;
                invokes.Remove(inv);
                if (inv.owner != null) Call(inv.owner, inv.method);
            }
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (sceneToLoad >= 0) LoadNow(sceneToLoad);
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.Alive) co.done = true;
                else if (co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- scenes ----
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene active;

        internal static void LoadNow(int index)
        {
            sceneToLoad = -1;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.prefab) DestroyNow(go);
            foreach (var d in destroys.ToArray()) if (d.obj.destroyed) destroys.Remove(d);
            active = new Scene(scenes[index].name, index);
            BeginBuild();
            scenes[index].build();
            EndBuild();
            SceneManager.OnLoaded(active);
        }

        // ---- copies ----
        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            BeginBuild();
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.name = src.name + "(Clone)";
            EndBuild();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_Active = src.m_Active;
            map[src] = go;
            map[src.transform] = go.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = go.Attach((Component)Activator.CreateInstance(src.components[i].GetType(), true));
                map[src.components[i]] = c;
                pending.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every public or SerializeField field is copied. Arrays and lists are rebuilt, but
            // any other reference, such as a plain class instance or a Dictionary, is shared with
            // the copy. Unity skips NonSerialized fields and types it cannot serialize, and gives
            // the copy new instances of serializable classes.
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>Serialized list and array fields start empty, never null.</summary>
        internal static void EmptyLists(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array arr)
            {
                Array a = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) a.SetValue(Remap(arr.GetValue(i), map), i);
                return a;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) l.Add(Remap(item, map));
                return l;
            }
            return v;
        }
    }

    /// <summary>
    /// The host program's side of the engine (not engine API): the scene list, frames, input, device answers.
    /// </summary>
    public static class Host
    {
        public static float Dpi = 320f;
        public static HashSet<string> InstalledPackages = new HashSet<string>();

        public static void SetScenes(params (string name, Action build)[] scenes)
        {
            Engine.scenes = new List<(string name, Action build)>(scenes);
        }

        public static void LoadFirstScene() { Engine.LoadNow(0); }

        public static void Frame(float dt = 1f / 30f) { Engine.Frame(dt); }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Engine.Frame(dt);
        }

        /// <summary>Press a button (e.g. "Fire1") for the next frame.</summary>
        public static void Press(string button) { Input.buttons.Add(button); }
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }
        public static void SetMouse(Vector3 position, bool present = true)
        {
            Input.mousePosition = position;
            Input.mousePresent = present;
        }

        public static void SendFocus(bool focus) { Send("OnApplicationFocus", focus); }
        public static void SendPause(bool pause) { Send("OnApplicationPause", pause); }
        static void Send(string message, bool value)
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Engine.Call(b, message, value);
        }

        /// <summary>Builds objects; they wake after the build, in the order made.</summary>
        public static void Build(Action build)
        {
            Engine.BeginBuild();
            try { build(); } finally { Engine.EndBuild(); }
        }

        /// <summary>A prefab: kept out of every scene, never woken, updated or found.</summary>
        public static GameObject MakePrefab(string name, Action<GameObject> build)
        {
            Engine.BeginBuild();
            var go = new GameObject(name);
            go.prefab = true;
            build(go);
            Engine.pending.RemoveAll(c => c.gameObject.transform.root.gameObject.prefab);
            Engine.EndBuild();
            return go;
        }

        /// <summary>The application quits: the engine writes the preferences to disk.</summary>
        public static void Quit() { PlayerPrefs.Save(); }

        /// <summary>Forgets every object, scene, time, input and saved preference (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.destroys.Clear();
            Engine.invokes.Clear();
            Engine.pending.Clear();
            Engine.deferDepth = 0;
            Engine.sceneToLoad = -1;
            Engine.scenes.Clear();
            Engine.active = new Scene();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.cache.Clear();
            Screen.Reset();
            Application.Reset();
            Debug.isDebugBuild = false;
            Dpi = 320f;
            InstalledPackages.Clear();
        }
    }
}
