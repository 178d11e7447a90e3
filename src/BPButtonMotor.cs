/*
 * Acts as the throttle: any press marks the game as started, swaps the sprite, and sets axisV to
 * the gear sign while held, zero on release.
 */
using UnityEngine;

public class BPButtonMotor : MonoBehaviour {
	private UISprite sprite;
	public string imageNormal 	= "motor";
	public string imagePressed 	= "brake";
	
	void Start () {
		sprite = gameObject.GetComponent(typeof(UISprite)) as UISprite;
	}
	
	void OnPress(bool isDown)
	{
		BPInput.isGameStarted = true;
		if(isDown){
			sprite.spriteName = imagePressed;
		} else {
			sprite.spriteName = imageNormal;
		}
		sprite.MakePixelPerfect();

		BPInput.axisV = isDown ? 1 * BPInput.axisZ : 0;
	}
}
