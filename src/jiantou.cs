/*
 * Turns the attached object each frame so that it points toward the scene object named
 * ParkPosition, as seen from the active camera, and hides its renderer while the game is paused or
 * over. The rotation is set in LateUpdate, after every Update of the frame has moved the cameras.
 * It is always applied on top of the rotation the object had at Start.
 */
using UnityEngine;

public class jiantou : MonoBehaviour
{
    private Camera third;

    private Camera first;

    private Vector3 parkPosition;

    private Transform cachedTrans;

    private Quaternion startDirection;

    void Start() {
        cachedTrans = gameObject.transform;
        // ParkPosition is looked up once, so the target is fixed for the object's lifetime and
        // must exist when Start runs.
        parkPosition = GameObject.Find("ParkPosition").transform.position;
        startDirection = transform.rotation;
    }

    void Update() {
        if (BPInput.isGamePaused || BPInput.isGameOver) {
            cachedTrans.renderer.enabled = false;
        } else {
            if (!cachedTrans.renderer.enabled) {
                cachedTrans.renderer.enabled = true;
            }
        }
    }

    void LateUpdate() {
        if (BPInput.cameraView == CameraView.third) {
            // Each camera is found on first use and then kept for later frames.
            if (null == third) {
                third = CarCameraScript.thirdPersonCamera.GetComponent<Camera>();
            }

            // Both vectors are flattened onto the ground plane, so the offset is only a turn about
            // the vertical axis. For example, a target straight to the camera's right adds a
            // 90-degree turn to startDirection.
            Vector3 direction = parkPosition - third.transform.position;
            direction.y = 0;
            direction.Normalize();

            Vector3 cameraDirection = third.transform.forward;
            cameraDirection.y = 0;
            cameraDirection.Normalize();

            Quaternion offset = Quaternion.FromToRotation(cameraDirection, direction);
            transform.rotation = startDirection * offset;
        } else {
            if (null == first) {
                first = CarControleScript.cachedCameraFront.GetComponent<Camera>();
            }

            Vector3 direction = parkPosition - first.transform.position;
            direction.y = 0;
            direction.Normalize();

            Vector3 cameraDirection = first.transform.forward;
            cameraDirection.y = 0;
            cameraDirection.Normalize();

            Quaternion offset = Quaternion.FromToRotation(cameraDirection, direction);
            transform.rotation = startDirection * offset;
        }
    }

}
