using UnityEngine;

public class CameraRatio : MonoBehaviour
{
	private float aspectRatio = 1.6f;
	
	// Use this for initialization
	void Start ()
	{
		Camera cam = this.gameObject.GetComponent<Camera>();
		cam.aspect = aspectRatio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The aspect is forced to 1.6 every frame, so any other aspect set on this camera is
		// overwritten.
		Camera cam = this.gameObject.GetComponent<Camera>();
		cam.aspect = aspectRatio;
	}
}
