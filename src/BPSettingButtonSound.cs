/*
 * Sound toggle that shows on or off from the saved preference. On click it flips the listener
 * volume, saves the new state and swaps the button sprites.
 */
using UnityEngine;

public class BPSettingButtonSound : MonoBehaviour 
{
	public BPSetting setting;
	
	private UIImageButton imageButton;
	
	// Use this for initialization
	void Start () 
	{
		imageButton = GetComponent<UIImageButton>();
		
		// Any saved value other than 1 shows the off state.
		int flag = PlayerPrefs.GetInt("kSoundOn", 1);
		if(flag == 1)
		{
			SetButton("on");
		}
		else
		{
			SetButton("off");
		}
	}
	
	void SetButton(string name)
	{
		imageButton.normalSprite = name;
		imageButton.hoverSprite = name;
		imageButton.pressedSprite = name;
		// Disabling and then re-enabling makes the button reapply the new sprite names.
		imageButton.isEnabled = false;
		imageButton.isEnabled = true;
	}
	
	void OnClick() 
	{
		string newName;
		if(imageButton.normalSprite.Equals("on"))
		{
			newName = "off";
			
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("kSoundOn", 0);
		}
		else
		{
			newName = "on";
			
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("kSoundOn", 1);
		}
		
		
		SetButton(newName);
	}
}
