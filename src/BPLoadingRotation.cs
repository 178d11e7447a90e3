using UnityEngine;

/// <summary>
/// Spins the loading icon and pulses the alpha of the loading text.
/// </summary>
public class BPLoadingRotation : MonoBehaviour 
{
	public UIWidget loadingTexts;
	public float angelPerSecond = 360;
	int forwards = -1;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Alpha moves one unit per second, bouncing between 0.1 and 1.
		loadingTexts.alpha += forwards * Time.deltaTime;
		if (loadingTexts.alpha >= 1.0f)
		{
			forwards = -1;
		}
		else if (loadingTexts.alpha <= 0.1f)
		{
			forwards = 1;
		}

		gameObject.transform.Rotate(0, 0, -angelPerSecond* Time.deltaTime);
	}
}
