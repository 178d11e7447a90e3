// Stand-in for the Unity engine's services: Resources (prefabs read from text files),
// PlayerPrefs, Application, Time, Screen, SystemInfo and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 960 by 640 and writable here; in Unity they are read-only and report
        /// the actual screen.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            // Unity gives a fixed folder per app. Here it comes from PERSISTENT_DATA_PATH or falls
            // back to a temp folder, and it is created on every read.
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "BusParkingData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isLoadingLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name); }
        /// <summary>
        /// This only records the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        // Unity writes PlayerPrefs when the application quits.
        public static void Quit() { Host.QuitRequested = true; PlayerPrefs.Save(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
        public static string deviceModel { get { return Environment.MachineName; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // Read from the saved file at first use.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t', 3);
                    values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save()
        {
            // Values go as text lines into one file. Unity keeps them in the platform's own store,
            // such as the registry or a plist.
            File.WriteAllLines(FilePath, Values.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}",
                p.Value is int ? "i" : p.Value is float ? "f" : "s", p.Key, p.Value)));
        }
    }

    // Prefabs are text files under Resources/ in the output folder. A path with no file is
    // missing art: a typed load gives null, an untyped one a blank prefab.
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject prefab))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                prefab = File.Exists(file) ? UnityEngine.Prefab.Parse(File.ReadAllText(file))[0] : null;
                prefabs[path] = prefab;
            }
            return prefab;
        }

        /// <summary>
        /// Unity's Resources.Load returns null for a path with no asset.
        /// </summary>
        public static Object Load(string path) { return Prefab(path) ?? new GameObject(Path.GetFileName(path), false); }
        public static Object Load(string path, Type type)
        {
            GameObject prefab = Prefab(path);
            if (prefab == null) return null;
            return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
        }
    }

    // One object a line, two spaces of indent a level:
    // Name[ #Tag][ inactive]: Component, Component(field=value; field=value)
    internal static class Prefab
    {
        internal static List<GameObject> Parse(string text)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var assignments = new List<Action>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                line = line.Trim();
                int colon = line.IndexOf(':');
                string head = colon < 0 ? line : line.Substring(0, colon);
                bool inactive = head.EndsWith(" inactive");
                if (inactive) head = head.Substring(0, head.Length - " inactive".Length);
                int hash = head.IndexOf(" #");
                var go = new GameObject(hash < 0 ? head : head.Substring(0, hash), false);
                if (hash >= 0) go.tag = head.Substring(hash + 2);
                if (inactive) go.SetActive(false);
                if (depth == 0) roots.Add(go);
                else go.transform.SetParentLocal(stack[depth - 1].transform);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                GameObject root = roots[roots.Count - 1];
                foreach (string spec in SplitTop(colon < 0 ? "" : line.Substring(colon + 1)))
                {
                    int open = spec.IndexOf('(');
                    Component c = go.AddComponent(Host.FindType(open < 0 ? spec : spec.Substring(0, open).Trim()));
                    if (open < 0) continue;
                    foreach (string pair in spec.Substring(open + 1, spec.Length - open - 2).Split(';'))
                    {
                        int eq = pair.IndexOf('=');
                        string member = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1).Trim();
                        assignments.Add(() => Assign(c, member, value, root));
                    }
                }
            }
            foreach (Action assign in assignments) assign();
            return roots;
        }

        static IEnumerable<string> SplitTop(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
                else if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
            }
        }

        static void Assign(Component c, string member, string value, GameObject root)
        {
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
            if (f != null) { f.SetValue(c, Convert(value, f.FieldType, root)); return; }
            PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public)
                ?? throw new MissingMemberException(c.GetType().Name, member);
            p.SetValue(c, Convert(value, p.PropertyType, root));
        }

        static object Convert(string value, Type type, GameObject root)
        {
            if (type == typeof(string)) return value;
            if (type.IsArray)
            {
                string[] items = value.Split('|');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i].Trim(), type.GetElementType(), root), i);
                return array;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            float[] n = type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion)
                ? value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = value.StartsWith("res:") ? (GameObject)Resources.Load(value.Substring(4))
                    : value == "." ? root : root.transform.FindChild(value).gameObject;
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // Other assets (materials) are blank placeholders with the given name.
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = value;
                return asset;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
