/*
 * Swaps the sprite between normal and pressed images while held, and copies the hold state into
 * the shared brake flag.
 */
using UnityEngine;

public class BPButtonBrake : MonoBehaviour {
	private UISprite sprite;
	public string imageNormal 	= "motor";
	public string imagePressed 	= "brake";
	
	void Start () {
		sprite = gameObject.GetComponent(typeof(UISprite)) as UISprite;
	}

	void OnPress(bool isDown)
	{
		if (isDown){
			sprite.spriteName = imagePressed;
		} else {
			sprite.spriteName = imageNormal;
		}
		sprite.MakePixelPerfect();
		BPInput.isBraked = isDown;
	}
}
