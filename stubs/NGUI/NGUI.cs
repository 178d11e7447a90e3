// Stand-in for the NGUI interface library: the widgets, buttons and panels that the scripts
// touch, with their state kept but nothing drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    float widgetAlpha = 1f;
    public float alpha { get { return widgetAlpha; } set { widgetAlpha = Mathf.Clamp01(value); } }
}

public class UISprite : UIWidget
{
    public string spriteName;
    /// <summary>
    /// This does nothing here; in NGUI it resizes the sprite to the pixel size of its image.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float sliderValue = 1f;
    public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
}

public class UIImageButton : MonoBehaviour
{
    bool buttonEnabled = true;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    // Enabling shows normalSprite on the sprite of this object.
    public bool isEnabled
    {
        get { return buttonEnabled; }
        set
        {
            buttonEnabled = value;
            UISprite sprite = GetComponent<UISprite>();
            if (value && sprite != null) sprite.spriteName = normalSprite;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();
    public OnDragFinished onDragFinished;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    // Moves the content and the clip the opposite way, so the same content stays in view.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector4 clip = panel.clipRange;
        clip.x -= relative.x;
        clip.y -= relative.y;
        panel.clipRange = clip;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public OnFinished onFinished;
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * (1f - Mathf.Exp(-strength * Time.deltaTime));
        bool arrived = (target - after).magnitude < 0.01f;
        GetComponent<UIDraggablePanel>().MoveRelative((arrived ? target : after) - before);
        if (!arrived) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

// While enabled, a finished drag springs the panel to the nearest page: a whole multiple of the
// clip width from where the panel started.
public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;
    UIDraggablePanel draggable;
    Vector3 origin;

    void OnEnable()
    {
        if (draggable == null)
        {
            draggable = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            origin = draggable.transform.localPosition;
        }
        draggable.onDragFinished = Recenter;
    }

    void OnDisable()
    {
        if (draggable != null) draggable.onDragFinished = null;
    }

    void Recenter()
    {
        float width = draggable.panel.clipRange.z;
        Vector3 target = draggable.transform.localPosition;
        // NGUI's UICenterOnChild instead springs to the child nearest the panel's center. Here an
        // offset of -1.4 clip widths rounds to -1.
        target.x = origin.x + Mathf.Round((target.x - origin.x) / width) * width;
        SpringPanel.Begin(draggable.gameObject, target, 8f).onFinished = onFinished;
    }
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}

public class UICamera : MonoBehaviour
{
    public static Vector2 lastTouchPosition;
}

public class Localization
{
    static Localization current;
    readonly Dictionary<string, string> table = new Dictionary<string, string>();

    public static Localization instance { get { return current ?? (current = new Localization()); } }

    // The value in the loaded language table, or else the key, which is the English text.
    public string Get(string key) { return table.TryGetValue(key, out string value) ? value : key; }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null) return null;
        // Each call makes a new object named Sound. NGUI instead plays the clip with PlayOneShot
        // on one source kept on the audio listener's object.
        AudioSource source = new GameObject("Sound").AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }
}
