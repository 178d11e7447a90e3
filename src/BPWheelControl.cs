/*
 * Drives an on-screen steering wheel. A drag turns it by the angle swept around the wheel's screen
 * centre. The result is clamped to ±wheelMaxRotation and stored in BPInput.wheelRotation. After
 * release, Update turns it back toward zero at wheelRotationAnglePerSecond.
 */
using UnityEngine;

public class BPWheelControl : MonoBehaviour {
	public Camera nguiCamera;
	public float wheelRotationAnglePerSecond = 360f;
	
	private Vector2 centerZero;
	private Transform cachedTrans;
	private bool isWheelRotating;
	
	void Start () {
		cachedTrans = transform;
	}

	void Update()
	{
		AutoRePositionWheel();
	}

	void OnPress(bool pressed)
	{
		isWheelRotating = pressed;
		// The screen centre is found on the first press only, and zero means it is not yet set.
		// Later moves of the wheel on screen are not picked up.
		if(Vector2.zero == centerZero){
			centerZero = nguiCamera.WorldToScreenPoint(cachedTrans.position);
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// The swept angle is measured from the last touch position to that position plus the drag
		// delta.
		Vector2 beginDrag = UICamera.lastTouchPosition;
		Vector2 endDrag = new Vector2 (beginDrag.x + delta.x, beginDrag.y + delta.y);
		float angle = AngleInDegreesBetweenLineFromPoint_toPoint_toLineFromPoint_toPoint(centerZero,endDrag,centerZero,beginDrag);
		BPInput.wheelRotation -= angle;
		
		if (BPInput.wheelMaxRotation < BPInput.wheelRotation || BPInput.wheelRotation < -BPInput.wheelMaxRotation) {
			// For example, 600 becomes 540 and -600 becomes -540.
			BPInput.wheelRotation = BPInput.wheelMaxRotation * Mathf.Sign (BPInput.wheelRotation);
		}

		transform.localRotation = Quaternion.Euler(0, 0, BPInput.wheelRotation);  
	}
	
	void AutoRePositionWheel()
	{
		if(!isWheelRotating && 0f != BPInput.wheelRotation){
			float rotationAngle = Mathf.Sign(BPInput.wheelRotation) * wheelRotationAnglePerSecond * Time.deltaTime;
			BPInput.wheelRotation -= rotationAngle;
			// A step past zero flips the sign, so the wheel snaps to exactly zero instead of
			// swinging back and forth.
			if(Mathf.Sign(rotationAngle) != Mathf.Sign(BPInput.wheelRotation)){
				BPInput.wheelRotation = 0f;
			}
			transform.localRotation = Quaternion.Euler(0, 0, BPInput.wheelRotation);  
		}
	}

	float AngleInDegreesBetweenLineFromPoint_toPoint_toLineFromPoint_toPoint(Vector2 beginLineA,Vector2 endLineA, Vector2 beginLineB,Vector2 endLineB)
	{
		float a = endLineA.x - beginLineA.x;
		float b = endLineA.y - beginLineA.y;
		float c = endLineB.x - beginLineB.x;
		float d = endLineB.y - beginLineB.y;
		
		float angleA = Mathf.Atan2(a, b);
		float angleB = Mathf.Atan2(c, d);
		// Atan2(x, y) measures from the vertical axis. Wrapping into [-180, 180] stops the ±180
		// seam from giving a near-360 jump: 170 and -170 give 340, which becomes -20.
		float angle = (angleA - angleB) * 180 / Mathf.PI;

		if (angle > 180) {
			angle -= 360;
		} else if (angle < -180) {
			angle += 360;
		}
		return angle;
	}
}
