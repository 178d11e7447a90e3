/*
 * Orbits the third-person camera around the bus when the player drags, rejecting pitch steps that
 * break the tilt or height limits.
 */
using UnityEngine;

public class BPDragHit : MonoBehaviour {
	public float minRotationAngle = 5f;
	public float maxRotationAngle = 85f;
	public float minCameraHeight = 1f;

	void OnDrag(Vector2 delta)
	{
		if(CameraView.third == BPInput.cameraView){
			TryRotateCamera(delta.x, delta.y);
		}
	}

	void TryRotateCamera(float deltaX, float deltaY)
	{
		var bus = CarControleScript.cachedBus;
		var outCamTransform = CarCameraScript.current.cachedTransform;
		
		// A drag of half the screen width yaws 180 degrees. A drag of half the height pitches by
		// the whole tilt range, 80 degrees with the defaults.
		float tempDeltaX = deltaX / (Screen.width / 2) * 180f;
		float tempDeltaY = deltaY / (Screen.height / 2) * (maxRotationAngle - minRotationAngle);
		
		outCamTransform.RotateAround(bus.position, outCamTransform.up, tempDeltaX);
		// The pose after the yaw is saved so that a rejected pitch can be undone while the yaw is
		// kept.
		Quaternion rot = outCamTransform.rotation;
		Vector3 pos = outCamTransform.position;
		
		outCamTransform.RotateAround(bus.position, outCamTransform.right, -tempDeltaY);
		// Tilt is the angle in degrees between the bus's up axis and the camera's up axis.
		float tilt = Mathf.Acos(Vector3.Dot(bus.TransformDirection(Vector3.up).normalized, outCamTransform.TransformDirection(Vector3.up).normalized));
		tilt *= Mathf.Rad2Deg;
		
		// An upward drag is rejected below the minimum tilt or under groundY plus minCameraHeight.
		// A downward drag is rejected above the maximum tilt.
		if ((deltaY > 0f && (tilt < minRotationAngle || outCamTransform.position.y < BPDataShare.Instance.groundY + minCameraHeight)) 
		|| (deltaY < 0f && tilt > maxRotationAngle)){
			outCamTransform.position = pos;
			outCamTransform.rotation = rot;
		}
		// Publishes the camera's yaw relative to the bus.
		BPInput.cameraRotationDelta = outCamTransform.eulerAngles.y - bus.eulerAngles.y;
	}
}
