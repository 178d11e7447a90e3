/*
 * Runs the player bus. Awake puts the bus and its four first-person camera transforms into statics
 * that other scripts read, so it must run before they do. Each frame the script works out the
 * speed from one wheel's rpm, sets the brake and reverse light materials and sets the engine pitch
 * from speed bands. Any collision that isn't with the ground ends the game and adds highlights, a
 * sound and sparks. The Copy fields keep the inspector values so that UpdateSensitivity can run
 * again without adding its offsets twice.
 */
using UnityEngine;

public class CarControleScript : MonoBehaviour {
	
	public static Transform cachedBus;
	public static Vector3 cachedBusArea;	
	public static Transform cachedCameraLeft;
	public static Transform cachedCameraRight;
	public static Transform cachedCameraBack;
	public static Transform cachedCameraFront;
	
	public Vector3 centerOfMass;
	public float lowestSteerAtSpeed = 15;
	public float lowSpeedSteerAngel = 40;
	public float highSpeedSteerAngel = 35;
	public float decellarationSpeed = 25;
	public float maxTorque = 25;
	public float topSpeed = 20.0f;
	public WheelCollider dataWheel;
	public float maxReverseSpeed = 20;
	public float maxBrakeTorque = 40;
	public float currentSpeed;
	private float maxTorqueCopy;
	private float decellarationSpeedCopy;
	private float lowSpeedSteerAngelCopy;
	private float highSpeedSteerAngelCopy;

    public Material lightNormal;
    public Material lightHighlight;
    public GameObject[] lightsBraked;
    public GameObject[] lightsReversed;
    
    public bool braked = false;
    public int[] gearRatio;
    public GameObject spark;
    public AudioClip collisionAudioClip;
    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(0f, 2f)]
    public float pitch = 1f;
	
	
	// Use this for initialization
	void Awake () {
		cachedBus = this.gameObject.transform;
		cachedCameraLeft = cachedBus.FindChild("FirstPersonCamera/CameraLeft");
		cachedCameraRight = cachedBus.FindChild("FirstPersonCamera/CameraRight");
		cachedCameraBack = cachedBus.FindChild("FirstPersonCamera/CameraBack");
		cachedCameraFront = cachedBus.FindChild("FirstPersonCamera/CameraFront");
		
		uint busID = BPDataShare.Instance.rcvLogin.game.busID - 1;
		// The bus width and length come from tables indexed by the 1-based busID and are stored in
		// x and z.
		cachedBusArea = new Vector3(BPConstant.carWidth[busID], 0, BPConstant.carLength[busID]);
	}
	
	void Start () 
	{
		bool showCameraView = CameraView.first == BPInput.cameraView;
		cachedCameraLeft.gameObject.SetActive(showCameraView);
		cachedCameraRight.gameObject.SetActive(showCameraView);
		cachedCameraBack.gameObject.SetActive(showCameraView);
		cachedCameraFront.gameObject.SetActive(showCameraView);
		
		rigidbody.centerOfMass = centerOfMass;
		maxTorqueCopy = maxTorque;
		decellarationSpeedCopy = decellarationSpeed;
		lowSpeedSteerAngelCopy = lowSpeedSteerAngel;
		highSpeedSteerAngelCopy = highSpeedSteerAngel;
		
		UpdateSensitivity();
	}
	
	void FixedUpdate()
	{
		HandBrake();
	}
	
	void Update ()
	{
		BackLight();
		EngineSound();
		CalculateSpeed();
	}
	
	void CalculateSpeed()
	{
		// Circumference times rpm gives metres per minute when the radius is in metres, and times
		// 60 over 1000 gives km/h; a radius of 0.5 at 100 rpm gives about 18.85, rounded to 19.
		currentSpeed = 2 * Mathf.PI * dataWheel.radius * dataWheel.rpm * 60 / 1000;
		currentSpeed = Mathf.Round(currentSpeed);
	}
	
	void SetNormalLight()
	{
		foreach (GameObject obj in lightsBraked)
		{
			obj.renderer.material = lightNormal;
		}		
		foreach (GameObject obj in lightsReversed)
		{
			obj.renderer.material = lightNormal;
		}
	}
	
	void SetBrakedLight()
	{
		foreach (GameObject obj in lightsBraked)
		{
			obj.renderer.material = lightHighlight;
		}		
		foreach (GameObject obj in lightsReversed)
		{
			obj.renderer.material = lightNormal;
		}
	}
	
	void SetReversedLight()
	{
		foreach (GameObject obj in lightsBraked)
		{
			obj.renderer.material = lightNormal;
		}		
		foreach (GameObject obj in lightsReversed)
		{
			obj.renderer.material = lightHighlight;
		}
	}
	
	void BackLight()
	{
		if (CameraView.first == BPInput.cameraView)
		{
			return;
		}
		
        if (lightsBraked == null || lightsReversed == null)
		{
			return;
		}
		
		float v = BPInput.axisV;
		// Brake lights show when the handbrake is on or the input opposes the direction of travel;
		// && binds tighter than ||, so each speed/input pair is its own case.
		if (braked || currentSpeed > 0 && v < 0 || currentSpeed < 0 && v > 0)
		{
			SetBrakedLight();
		}
		else if (currentSpeed < 0 && v < 0)
		{
			SetReversedLight();
		}
		else
		{
			SetNormalLight();
		}
	}
	
	void HandBrake()
	{
		if (BPInput.isGameOver)
		{
			// Forcing braked at game over keeps the brake lights on.
			braked = true;
			return;
		}
		
		braked = BPInput.isBraked;
	}
	
	void EngineSound()
	{
		if (BPInput.isGameOver ||
		    BPInput.isGamePaused)
		{
			if (this.audio.isPlaying)
				this.audio.Stop();
			
			return;
		}
		
		if (!this.audio.isPlaying)
			this.audio.Play();
		
		float cs = Mathf.Abs(currentSpeed);
		int gear = 0;
		for (; gear < gearRatio.Length; ++gear)
		{
			// gear ends as the index of the first threshold above the speed, or as the array
			// length when there is none.
			if (gearRatio[gear] > cs)
				break;			
		}
		
		// Pitch runs from 1 to 2; with thresholds {10, 20, 30} and a speed of 15, gear is 1 and
		// pitch is about 1.33.
		this.audio.pitch = 1 + gear * 1.0f / gearRatio.Length;
	}
	
	void OnCollisionEnter(Collision other)
    {
		// Collisions before the start and with objects tagged Ground do not end the game.
		if (!BPInput.isGameStarted)
			return;
		
		GameObject obj = other.gameObject;
		
		if (obj.tag == "Ground")
		{
			return;
		}
		
		BPInput.isGameOver = true;
		
		// highlight the collider
		HighlightCollider highlight = this.GetComponent<HighlightCollider>();
		if (null == highlight)
		{
			highlight = (HighlightCollider)this.gameObject.AddComponent("HighlightCollider");
		}
		
		if (null != other.collider.renderer)
		{
			highlight.AddColliderObject(other.collider.gameObject);
		}
		else
		{
			// recursive search
			Transform trans = other.collider.transform.parent;
			if (null != trans)
			{
				if (null != trans.gameObject.renderer)
				{
					highlight.AddColliderObject(trans.gameObject);
				}
				else
				{
					for (int i = 0; i < trans.childCount; i++)
					{
						Transform child = trans.GetChild(i);
						if (null != child.gameObject.renderer)
						{
							highlight.AddColliderObject(child.gameObject);
						}
					}
				}
			}
		}
		
        NGUITools.PlaySound(collisionAudioClip, volume, pitch);
		
		if (other.transform != this.transform &&
		    other.contacts.Length > 0)
		{
			for (int i = 0; i < other.contacts.Length; i++)
			{
				GameObject.Instantiate(spark, other.contacts[i].point, Quaternion.identity);
			}
		}
    }
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position + centerOfMass, 0.1f);
	}
	
	public void UpdateSensitivity()
	{
		float value = PlayerPrefs.GetFloat("kOperateSensitivity");
		
		// A stored value of 0.5 keeps the inspector values, and 1 adds 5 to torque, deceleration
		// and low-speed steering and 10 to high-speed steering; with no saved key GetFloat gives
		// 0, which takes 5 and 10 off.
		maxTorque = maxTorqueCopy + (value - 0.5f)*10;
		decellarationSpeed = decellarationSpeedCopy + (value - 0.5f)*10;
		lowSpeedSteerAngel = lowSpeedSteerAngelCopy + (value - 0.5f)*10;
		highSpeedSteerAngel = highSpeedSteerAngelCopy + (value - 0.5f)*20;
	}
}
