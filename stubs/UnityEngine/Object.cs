// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the lifecycle messages sent by reflection as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be cloned here, since a component fails the cast, while Unity's
        /// Instantiate also accepts a component and returns the copy of that component.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Clone((GameObject)original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone((GameObject)original, position, rotation);
        }
        public static void Destroy(Object obj) { if (obj != null) Host.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            Host.kept.Add(obj as GameObject ?? ((Component)obj).gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            this.inScene = inScene;
            if (inScene) Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> tree = Subtree();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (Component c in tree[i].components.ToList())
                {
                    if (value) Host.Wake(c);
                    else if (c.awake && c is Behaviour b && b.enabled) Host.Send(c, "OnDisable");
                }
            }
        }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.Subtree());
            return list;
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is dropped without any sign, whereas Unity's
            // SendMessage by default requires a receiver and logs an error.
            foreach (Component c in components.ToList()) Host.Send(c, methodName, value);
        }

        // "/A/B" is a path from a root, "A/B" a path from any object, and a plain name the first
        // object of that name; only active objects are found.
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.objects)
            {
                if (go.name != parts[0] || (fromRoot && go.transform.parent != null)) continue;
                Transform found = parts.Length > 1 ? go.transform.FindChild(parts[1]) : go.transform;
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (awake && gameObject.inScene && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();

        // Runs at once up to the first yield; the host resumes it each frame after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, unlike Unity's StartCoroutine, which hands back a Coroutine.
            if (routine.MoveNext()) routines.Add(routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                // Only position and rotation are restored; localScale is kept as it was, so the
                // world scale can change, while Unity's parent setter keeps the world scale too.
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }
        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 l = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
    }
}
