using UnityEngine;

/// <summary>
/// Opens the settings pop-up on click.
/// </summary>
public class BPButtonSetting : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnClick() 
	{
		BPSetting.CreateSettingPopupBox();
	}
}
