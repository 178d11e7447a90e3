/*
 * Bobs the attached object up and down above ParkPosition while spinning it about its local
 * forward axis. Heights are measured from BPDataShare.Instance.groundY.
 */
using UnityEngine;

public class jiantouV : MonoBehaviour {
    public float duration = 1.2f;
    public float minHeight = 1.5f;
    public float maxHeight = 4.5f;
    public float rotation = 180.0f;

    private float offsetPerSec;
    private int direction = -1;
    private Transform cachedTrans;

	// Use this for initialization
	void Start () {
        // The public limits are shifted once here, so from this point on they hold world heights.
        minHeight += BPDataShare.Instance.groundY;
        maxHeight += BPDataShare.Instance.groundY;

        cachedTrans = transform;
        // With the default values the marker moves (4.5 - 1.5) / 1.2 = 2.5 units per second, so a
        // full descent takes 1.2 seconds.
        offsetPerSec = (maxHeight - minHeight) / duration;

        Transform center = GameObject.Find("ParkPosition").transform;
        Vector3 nowPos = center.position;
        nowPos.y = maxHeight;
        cachedTrans.position = nowPos;
    }

    void Update () {
        cachedTrans.Rotate(Vector3.forward * rotation * Time.deltaTime);
        float offsetY = direction * offsetPerSec * Time.deltaTime;
        Vector3 nowPos = cachedTrans.position;
        nowPos.y += offsetY;
        cachedTrans.position = nowPos;
        // The direction flips only after a limit is reached or passed, so the marker can overshoot
        // by up to one frame's step before it turns back.
        if (nowPos.y <= minHeight) {
            direction = 1;
        } else if (nowPos.y >= maxHeight) {
            direction = -1;
        }
    }
}
