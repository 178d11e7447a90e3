/*
 * Drives a vehicle in a straight line from startPosition toward targetPosition at a speed in km/h,
 * spinning its wheels to match. Each frame it steps forward, then casts rays from its front
 * corners. A hit on a rigidbody with a listed tag undoes the step, waits testDelay seconds and
 * adds to the shared BornTexi pause count. Once the distance to the target stops shrinking, the
 * object is destroyed or handed to BornTexi.PrepareBorn. Reset must run after both positions are
 * set; Start calls it once.
 */
using UnityEngine;

public class AutoDriver: MonoBehaviour
{
	public bool runOnlyOnce;
	public float speed = 20.0f;
	public float testDelay = 2.0f;
	public float testDistanceFront = 2.0f;
	public float testDistanceSide = 1.0f;
	public float radiusWheels = 0.3400005f;
	public int priority = 1; // texi with higher gives lower
	
	public BoxCollider colliderInfo;
	public string[] hitTags;
	public Transform[] wheels;
	[HideInInspector]
	public BornTexi bornControl;
	
	public Vector3 startPosition;
	public Vector3 targetPosition;
	public Transform cachedTrans;
	public GameObject lastHit;
	
	private float rpm;
	private float mps; // meter per second
	private float distance; // to target
	private float delay;
	private bool pausedBorn;
	
	void Awake()
	{
		cachedTrans = transform;
	}
	
	void Start()
	{
		Reset();
	}
	
	void Update()
	{
		if (BPInput.isGameOver || BPInput.isGamePaused)
			return;
		
		// hit test delaying or wheels reset delay
		if (delay > 0.0f) {
			delay -= Time.deltaTime;
			if (delay > 0.0f)
				return;
		}
		
		Vector3 offset = cachedTrans.forward * (mps * Time.deltaTime);
		cachedTrans.position += offset;
		
		if (null != hitTags && RaycastTest()) {
			delay = testDelay;
			// Undoing the step keeps the blocked vehicle in place, and the delay spaces out the
			// next ray test.
			cachedTrans.position -= offset;
			if (null != lastHit)
				PauseBorn();
			return;
		}
		
		float dist = Vector3.Distance(targetPosition, cachedTrans.position);
		// distance is a running minimum, so reaching or passing the target ends the trip: with
		// distance 0.1 and a step that lands 0.2 beyond the target, 0.2 >= 0.1 completes it.
		if (dist >= distance) {
			MissionCompleted();
		}
		else {
			distance = dist;
		}
		
		UpdateWheelRotation();
	}
	
	void UpdateWheelRotation()
	{
		float rot = rpm * Time.deltaTime;
		for (int i = 0; i < wheels.Length; i++) {
			Transform wheel = wheels[i];
			wheel.Rotate(-Vector3.left * rot);
		}
	}
	
	// ---------------------------------
	public void Reset()
	{
		float wheelCircumference = 2.0f * Mathf.PI * radiusWheels;
		// With speed 20 km/h and radius 0.34, the circumference is about 2.14 m, giving roughly
		// 156 rpm and 5.56 m/s. Update feeds rpm times deltaTime to Rotate as degrees.
		rpm = speed / wheelCircumference * 1000 / 60;
		mps = speed * 1000 / 3600;
		// Both y values are overwritten with half the collider height plus the wheel radius.
		float wheelYPosition = (colliderInfo.size.y + radiusWheels) *0.5f;
		targetPosition.y = startPosition.y = wheelYPosition;
		cachedTrans.position = startPosition;
		
		distance = Vector3.Distance(startPosition, targetPosition);
	}
	
	void PauseBorn()
	{
		if (null == bornControl)
			return;
		
		// The flag lets each driver add at most one to pausedCount.
		if (!pausedBorn) {
			pausedBorn = true;
			++bornControl.pausedCount;
		}
	}
	
	void ResumeBorn()
	{
		if (null == bornControl)
			return;
		
		if (pausedBorn) {
			pausedBorn = false;
			--bornControl.pausedCount;
		}
	}
	
	void MissionCompleted()
	{
		lastHit = null;
		ResumeBorn();
		if (runOnlyOnce)
			Destroy(gameObject);
		else
			BornTexi.PrepareBorn(gameObject);
	}
	
	// ---------------------------------
	bool RaycastTest()
	{
		Vector3 left = -cachedTrans.right;
		Vector3 right = cachedTrans.right;
		Vector3 front = cachedTrans.forward;
		
		RaycastHit hit;
		// The loop runs only for i = 1 and i = -4. With size.y 1.6, the rays start 1.6 below
		// centre and then 0.4 above it.
		for (int i = 1; i >= -4; i -= 5) {
			Vector3 dyVec = -cachedTrans.up * colliderInfo.size.y / i;
			Vector3 pos = cachedTrans.position + front * colliderInfo.size.z * 0.5f + dyVec;
			Vector3 posLeft = pos + left * colliderInfo.size.x * 0.5f;
			Vector3 posRight = pos + right * colliderInfo.size.x * 0.5f;
			
			if (Physics.Raycast(posLeft, front, out hit, testDistanceFront)) {
				if (null != hit.rigidbody && TestHitTag(hit.rigidbody.gameObject))
					return true;
			}
			if (Physics.Raycast(posLeft, left, out hit, testDistanceSide)) {
				if (null != hit.rigidbody && TestHitTag(hit.rigidbody.gameObject))
					return true;
			}
			
			if (Physics.Raycast(posRight, front, out hit, testDistanceFront)) {
				if (null != hit.rigidbody && TestHitTag(hit.rigidbody.gameObject))
					return true;
			}
			if (Physics.Raycast(posRight, right, out hit, testDistanceSide)) {
				if (null != hit.rigidbody && TestHitTag(hit.rigidbody.gameObject))
					return true;
			}
		}
		// All eight rays found no tagged rigidbody, so the blocker is cleared and the pause is
		// released.
		lastHit = null;
		ResumeBorn();
		return false;
	}
	
	bool TestHitTag(GameObject obj)
	{
		string tag = obj.tag;
		for (int i = 0; i < hitTags.Length; i++) {
			if (tag == hitTags[i]) {
				lastHit = obj;
				if ("AiTexi" == tag) {
					AutoDriver driver = obj.GetComponent<AutoDriver>();
					if (null != driver) {
						// Two taxis blocking each other: if the other one recorded this one as its
						// blocker and has equal or higher priority, this one ends its trip.
						if (gameObject == driver.lastHit && driver.priority >= priority) {
							MissionCompleted();
						}
					}
				}
				return true;
			}
		}
		return false;
	}
	
	// ---------------------------------
	void OnCollisionEnter(Collision other)
	{
		GameObject obj = other.gameObject;
		if (obj.tag == "Ground")
			return;
		
		// A Bus collision disables the component, which stops Update from moving it.
		if (obj.tag == "Bus") {
			this.enabled = false;
			return;
		}
	}
}
