// The host's side of the engine stand-in (not Unity API): it runs the frames, loads scenes
// through the builders that it registers, clones objects and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static string pendingScene;
        static AsyncOperation pendingLoad;

        public static IEnumerable<GameObject> Objects { get { return objects; } }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Builds live scene objects from text in the prefab format, keeping the roots' names.
        public static void Load(string sceneText)
        {
            foreach (GameObject root in Prefab.Parse(sceneText)) Clone(root, null, Quaternion.identity).name = root.name;
        }

        // Every object of the last run compares equal to null from here on.
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            kept.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingLoad = null;
            Application.isLoadingLevel = false;
            Application.loadedLevelName = "";
            OpenedUrls.Clear();
            QuitRequested = false;
            Screen.width = 960;
            Screen.height = 640;
            AudioListener.volume = 1f;
            PlayerPrefs.Reload();
            Physics.Reset();
            DDJni.Reset();
            GameServer.Reset();
        }

        // One frame: the destroys asked for between frames, Start, FixedUpdate, physics, Update,
        // coroutines, LateUpdate, then the destroys and the scene load that the frame asked for.
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.deltaTime = deltaTime;
            DestroyQueued();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per call and use the frame's
            // deltaTime, whereas Unity runs them zero or more times a frame on a fixed timestep.
            Broadcast("FixedUpdate");
            Physics.Step(deltaTime);
            RunStarts();
            Broadcast("Update");
            foreach (MonoBehaviour b in Behaviours(false)) ResumeRoutines(b);
            RunStarts();
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        public static void Run(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            Application.isLoadingLevel = true;
            return pendingLoad;
        }

        static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awake && (!enabledOnly || b.enabled)).ToList();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours(true).Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !Live(b)) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours(true)) if (b.started && Live(b)) Send(b, message);
        }

        static void ResumeRoutines(MonoBehaviour b)
        {
            foreach (IEnumerator r in b.routines.ToList())
            {
                // Routines of an inactive object are only skipped and stay in the list, so they go
                // on if the object is made active again; Unity stops all coroutines of a game
                // object that is deactivated.
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
                // Only an unfinished AsyncOperation or WWW holds a routine back; any other yielded
                // value, a wait for seconds included, resumes it on the next frame, unlike Unity,
                // which honours the wait.
                if (r.Current is AsyncOperation op && !op.isDone) continue;
                if (r.Current is WWW www && !www.isDone) continue;
                if (!r.MoveNext()) b.routines.Remove(r);
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        static void EndOfFrame()
        {
            DestroyQueued();
            if (pendingScene == null) return;
            string name = pendingScene;
            AsyncOperation load = pendingLoad;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new InvalidOperationException("No scene is registered as " + name);
            foreach (GameObject root in objects.Where(g => g.transform.parent == null && !kept.Contains(g)).ToList()) DestroyNow(root);
            Application.loadedLevelName = name;
            build();
            Application.isLoadingLevel = false;
            load.isDone = true;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Subtree())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                    kept.Remove(g);
                }
                go.transform.SetParentLocal(null);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awake && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
            if (c.awake) Send(c, "OnDestroy");
            c.destroyed = true;
        }

        // Awake once, then OnEnable, when the component is live in an active object.
        internal static void Wake(Component c)
        {
            if (!c.gameObject.inScene || !c.gameObject.activeInHierarchy || c.destroyed) return;
            if (!c.awake)
            {
                c.awake = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }

        internal static bool Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = found;
        }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (found != null) break;
            }
            return types[name] = found ?? throw new TypeLoadException("No component type " + name);
        }

        // A copy of the hierarchy with its components; public fields and properties are copied,
        // and references inside the copied hierarchy point at their copies.
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyMembers((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            List<GameObject> tree = copy.Subtree();
            foreach (GameObject g in tree)
            {
                g.inScene = true;
                objects.Add(g);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToList()) Wake(c);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParentLocal(parent);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.gameObject = go;
                go.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyMembers(Component source, Component target, Dictionary<Object, Object> map)
        {
            Type type = source.GetType();
            // Only public instance fields are copied here; Unity's Instantiate also copies private
            // fields marked SerializeField.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(target, Remap(f.GetValue(source), map));
            }
            if (source is Behaviour b) ((Behaviour)target).enabledSelf = b.enabledSelf;
            // Public readable and writable properties are also copied through their setters, which
            // Unity's Instantiate does not do, since it copies serialized fields only.
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(target, Remap(p.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
