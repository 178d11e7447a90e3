using UnityEngine;

public class BPRotateShopBus : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		// Turns the shop bus at 45 degrees per second around the world up axis.
		transform.Rotate(Vector3.up, 45f * Time.deltaTime);
	}
}
