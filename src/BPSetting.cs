/*
 * Opens the settings popup from its prefab through the dialog queue, and on start fills its labels
 * with localized text plus the app version. The path passed to the queue matches the bar whose
 * labels Start looks up.
 */
using UnityEngine;

public class BPSetting : MonoBehaviour {

	public static void CreateSettingPopupBox()
	{
		GameObject popBox = (GameObject)Object.Instantiate(Resources.Load("UI/Setting"));
		
		SHDialogQueue.Instance.InsertDialogToFront(popBox, SHDialogParam.DefaultParam("AnchorCenter/SettingBar"));
	}
	
	// Use this for initialization
	void Start () 
	{
		Transform settingBar = transform.FindChild("AnchorCenter/SettingBar");
	
		UILabel lblTitle = settingBar.FindChild("LabelTitle").GetComponent<UILabel>();
		UILabel lblSound = settingBar.FindChild("LabelSound").GetComponent<UILabel>();
		UILabel lblControl = settingBar.FindChild("LabelControl").GetComponent<UILabel>();
		UILabel lblVersion = settingBar.FindChild("LabelVersion").GetComponent<UILabel>();

		lblTitle.text = Localization.instance.Get("Setting");
		lblSound.text = Localization.instance.Get("Sound");
		lblControl.text = Localization.instance.Get("Control");
		// The version label reads as the localized word followed by the app version.
		lblVersion.text = string.Format("{0} {1}",Localization.instance.Get("Version"),DDAplication.getAppVersion());		
	}
}
