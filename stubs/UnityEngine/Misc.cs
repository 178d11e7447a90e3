// Stand-in for the rest of the Unity engine that the scripts touch: renderers and materials,
// cameras, audio, gizmos, attributes, the JNI bridge (handed to DDJni) and WWW (handed to
// GameServer). Nothing is drawn or played.
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color;
        public Texture mainTexture;
        Material() { }
        public Material(Shader shader) { name = shader.name; }
    }

    public class Renderer : Component
    {
        Material current;
        public bool enabled = true;
        // A blank material unless one is set.
        public Material material
        {
            get { return current ?? (current = (Material)Activator.CreateInstance(typeof(Material), true)); }
            set { current = value; }
        }
    }

    public class MeshFilter : Component { }

    public class Camera : Behaviour
    {
        public float aspect = 1.5f;
        public float fieldOfView = 60f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float extent = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            return new Vector3((local.x / (extent * aspect) + 1) * 0.5f * Screen.width, (local.y / extent + 1) * 0.5f * Screen.height, local.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        public float pitch = 1f;
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) { DDJni.Call(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)DDJni.Call(className, methodName, args); }
        public void Dispose() { }
    }

    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url, byte[] postData)
        {
            // The post is answered at once inside the constructor, so isDone is already true;
            // Unity's WWW finishes asynchronously over later frames.
            text = GameServer.Post(url, Encoding.UTF8.GetString(postData), out string failure);
            error = failure;
            isDone = true;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
