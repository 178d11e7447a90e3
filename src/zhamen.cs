/*
 * Swings the transform zhuang 90 degrees away from its rest angle about its own forward axis, and
 * back again, over and over. It pauses for upintervaltime at the raised angle and for
 * downintervaltime at rest. isup selects the current phase, and intervaltime counts the current
 * pause. Motion stops while isStatic is set or the game is paused or over. Any collision disables
 * the component unless other code enables it again.
 */
using UnityEngine;

public class zhamen : MonoBehaviour {
    public float rotationPerSencond = 10;
    public bool isClockwise = true;
    public float upintervaltime = 2.0f;
    public float downintervaltime = 2.0f;
    public Transform zhuang;
    public bool isStatic;

    private bool isup = true;
    private int flag;
    private float verticalAngles;
    private float horizontalAngles;
    private float intervaltime;

    // Use this for initialization
    void Start () {
        intervaltime = 0;
        // flag is the sign of the motion, and the raised angle is 90 degrees from rest on that
        // side; a rest angle of 30 with isClockwise set gives 120.
        flag = isClockwise?(1):(-1);
        horizontalAngles = zhuang.localEulerAngles.z;
        verticalAngles = isClockwise?(horizontalAngles + 90):(horizontalAngles - 90);
    }
	
	// Update is called once per frame
	void Update () {
        if (isStatic || BPInput.isGameOver || BPInput.isGamePaused) {
            return;
        }

        // The pole's angle within half a turn of its resting angle, so that it does not wrap at 0 and 360.
        float angle = horizontalAngles + Mathf.DeltaAngle(horizontalAngles, zhuang.localEulerAngles.z);
        if (isup) {
            // The pole rotates until its angle passes the target, then the pause starts counting.
            // At 10 degrees per second the rise takes about 9 seconds, and the last frame can
            // overshoot by one step.
            if ((isClockwise && angle <= verticalAngles) || (!isClockwise && angle >= verticalAngles)) {
                zhuang.RotateAround(zhuang.position, zhuang.forward, rotationPerSencond * Time.deltaTime * flag);
            } else {
                intervaltime += Time.deltaTime;
                if (intervaltime >= upintervaltime) {
                    intervaltime = 0;
                    isup = false;
                }
            }
        } else {
            // The lowering phase mirrors the rise: it rotates back past the rest angle, then waits
            // downintervaltime.
            if ((isClockwise && angle >= horizontalAngles) || (!isClockwise && angle <= horizontalAngles)) {
                zhuang.RotateAround(zhuang.position, zhuang.forward, - rotationPerSencond * Time.deltaTime * flag);
            } else {
                intervaltime += Time.deltaTime;
                if (intervaltime >= downintervaltime) {
                    intervaltime = 0;
                    isup = true;
                }
            }
        }
    }
    /// <summary>
    /// Disabling the component stops Update, so the pole freezes at its current angle.
    /// </summary>
    void OnCollisionEnter(Collision other) {
        this.enabled = false;
    }
}
