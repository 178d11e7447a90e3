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
        flag = isClockwise?(1):(-1);
        horizontalAngles = zhuang.localEulerAngles.z;
        verticalAngles = isClockwise?(horizontalAngles + 90):(horizontalAngles - 90);
    }
	
	// Update is called once per frame
	void Update () {
        if (isStatic || BPInput.isGameOver || BPInput.isGamePaused) {
            return;
        }

        if (isup) {
            if ((isClockwise && zhuang.localEulerAngles.z <= verticalAngles) || (!isClockwise && zhuang.localEulerAngles.z >= verticalAngles)) {
                zhuang.RotateAround(zhuang.position, zhuang.forward, rotationPerSencond * Time.deltaTime * flag);
            } else {
                intervaltime += Time.deltaTime;
                if (intervaltime >= upintervaltime) {
                    intervaltime = 0;
                    isup = false;
                }
            }
        } else {
            if ((isClockwise && zhuang.localEulerAngles.z >= horizontalAngles) || (!isClockwise && zhuang.localEulerAngles.z <= horizontalAngles)) {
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
    void OnCollisionEnter(Collision other) {
        this.enabled = false;
    }
}
