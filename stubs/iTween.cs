// Stand-in for the iTween tweening library: ScaleTo scales its target from its current scale
// over "time" seconds, once or back and forth, and then sends "oncomplete".
using System.Collections;
using UnityEngine;

/// <summary>
/// ScaleTo reuses one component per object and moves the scale linearly. Easing and delay keys,
/// which iTween honours, are ignored here, and a ping-pong tween swaps its ends forever without
/// completing.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;
    bool pingPong;
    string oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        Vector3 scale = target.transform.localScale;
        tween.from = scale;
        tween.to = new Vector3(Number(args, "x", scale.x), Number(args, "y", scale.y), Number(args, "z", scale.z));
        tween.duration = Number(args, "time", 1f);
        tween.elapsed = 0;
        tween.pingPong = "pingPong".Equals(args["loopType"]);
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        tween.enabled = true;
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        transform.localScale = from + (to - from) * t;
        if (t < 1f) return;
        if (pingPong)
        {
            Vector3 back = from;
            from = to;
            to = back;
            elapsed = 0;
            return;
        }
        enabled = false;
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
    }
}
