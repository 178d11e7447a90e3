/*
 * Toggles forward and reverse gear by click or by a vertical drag toward the other gear, keeping
 * BPInput.axisZ, the sign of axisV and the gear sprite in step.
 */
using UnityEngine;

public class BPButtonGear : MonoBehaviour {
	public UISprite 	sprite;
	public AudioClip	audioClip;
	public bool 		isRearD = true;
	public string 		rearD = "d";
	public string 		rearR = "r";

	void Start()
	{
		if(null == sprite){
			sprite = GetComponent<UISprite>();
		}
		
		BPInput.axisZ = isRearD ? 1 : -1;
		// With reverse selected, axisZ is -1, so an existing axisV is flipped to match the
		// starting gear.
		BPInput.axisV *= BPInput.axisZ;
		sprite.spriteName = isRearD ? rearD : rearR;
	}
	
	void OnDrag(Vector2 delta)
	{
		// An upward drag only acts in reverse and a downward drag only in forward.
		if (delta.y > 0 && !isRearD || delta.y < 0 && isRearD){
			OnClick();
			if(null != audioClip){
				NGUITools.PlaySound(audioClip, 1f, 1f);
			}
		}
	}
	
	void OnClick()
	{
		isRearD = !isRearD;
		BPInput.axisV *= -1;
		BPInput.axisZ = isRearD ? 1 : -1;
		sprite.spriteName = isRearD ? rearD : rearR;
	}
}
