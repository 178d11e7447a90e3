/*
 * A third-person camera that follows the bus in CarControleScript.cachedBus. Start places it
 * behind and above the bus using per-bus tables and then fixes total_Distance from the camera's
 * height above ground and the distance. In every LateUpdate the camera keeps its height above
 * ground. It also takes a horizontal distance from the bus of sqrt(total_Distance² − height²), on
 * the side given by the bus rotation plus BPInput.cameraRotationDelta. UpdateCameraPosition
 * changes height and distance at runtime, moving the camera at once when delay is false.
 */
using UnityEngine;

public class CarCameraScript : MonoBehaviour {
	
	public static CarCameraScript current;
	
	public static GameObject thirdPersonCamera;

	public float lerpLimit = 0.1f;
	public float distance = 7.0F;
	public float height = 4.0F;

	public float rotationDamping = 3.0f; // Damping for camera rotation.
					// How fast camera rotation is applied to the target rotation.
	public float heightDamping = 2.0F; // same as rotationDamping, but for position.
	
	public float zoomRacio = 0.5F; // zoom ratio based on speed
	
	public float DefaultFOV = 60; // FOV of the 1st person camera
	public float minRotationAngle = 5.0f;
	public float maxRotationAngle = 85.0f;
	
	//avoid executing GetComponent() when there's Time.deltaTime 
	[HideInInspector]
	public Transform cachedTransform; // cached transform component
	
	/// <summary>
	/// For a height of 4 above ground and a distance of 7, this is sqrt(16+49) ≈ 8.06, which
	/// UpdateCamera turns back into a horizontal radius of 7.
	/// </summary>
	private float total_Distance;
	
	public void UpdateCameraPosition(float _height, float _distance, bool delay = true)
	{
		height = _height;
		distance = _distance;
		Transform target = CarControleScript.cachedBus;
		Vector3 position = cachedTransform.position;
		position.y = target.position.y + height;
		cachedTransform.position = position;
		cachedTransform.LookAt(target);
		
		float dist_y = position.y - BPDataShare.Instance.groundY;
		total_Distance = Mathf.Sqrt(dist_y * dist_y + distance * distance);
		
		if (!delay)
		{
			UpdateCamera();
		}
	}
	
	void InitCameraPosition()
	{
		uint busID = BPDataShare.Instance.rcvLogin.game.busID;
		// busID counts from 1, while the tables count from 0.
		height = BPConstant.cameraHeight[busID-1];
		distance = BPConstant.cameraDistance[busID-1];
		
		Transform target = CarControleScript.cachedBus;
		Quaternion rotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
		Vector3 position = target.position;
		// Only the yaw is used, so the camera sits a level distance behind the bus whatever its
		// pitch or roll.
		position -= rotation * Vector3.forward * distance;
		position.y = target.position.y + height;
		cachedTransform.position = position;
		cachedTransform.LookAt(target);
	}
	
	void Awake()
	{
		current = this; // init singleton
		cachedTransform = transform;
		thirdPersonCamera = this.gameObject;
	}

	// Use this for initialization
	void Start () {
		InitCameraPosition();
		
		// distance from camera to ground
		float dist_y = cachedTransform.position.y - BPDataShare.Instance.groundY;
		total_Distance = Mathf.Sqrt(dist_y * dist_y + distance * distance);
	}

	void UpdateCamera()
	{	
		Transform target = CarControleScript.cachedBus;
		
		float dist_y = cachedTransform.position.y - BPDataShare.Instance.groundY;
		// dist_y is read from the current position and written back unchanged below, so the
		// camera's height above ground does not drift here.
		float left = total_Distance * total_Distance - dist_y * dist_y;
		
		if (left <= 0)
		{
			// With no horizontal room left, the camera goes straight above the bus.
			cachedTransform.position = new Vector3(target.position.x, BPDataShare.Instance.groundY + dist_y, target.position.z);
		}
		else
		{
			// using the rotation angle to determine the pos
			Quaternion rotation = Quaternion.Euler(target.rotation.eulerAngles.x,
			                                       target.rotation.eulerAngles.y + BPInput.cameraRotationDelta,
			                                       target.rotation.eulerAngles.z);
			
			Vector3 posProj = target.position - (rotation * (Vector3.forward * distance));
			
			Vector2 proj = new Vector2(posProj.x - target.position.x, posProj.z - target.position.z);
			
			// Pitch or roll of the bus shortens the horizontal projection of the offset; this
			// ratio stretches it back to the stored radius.
			float ratio = Mathf.Sqrt(total_Distance * total_Distance - dist_y * dist_y) / proj.magnitude;
			
			cachedTransform.position = new Vector3(target.position.x + ratio * proj.x,
			                                           BPDataShare.Instance.groundY + dist_y,
			                                           target.position.z + ratio * proj.y);
		}
		
		// face to the car
		cachedTransform.LookAt(target);
	}
	
	/// <summary>
	/// Running in LateUpdate lets the camera follow the bus after it has moved this frame; after
	/// game over the camera stays where it is.
	/// </summary>
	void LateUpdate()
	{		
		if (BPInput.isGameOver)
		{
			return;
		}
		
		UpdateCamera();
	}
}
