/*
 * On click, opens a mail link with a localized subject that includes the app version.
 */
using UnityEngine;

public class BPSettingButtonContact : MonoBehaviour 
{
	public BPSetting setting;

	string emailTo = "feedback@studio.example";

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnClick() 
	{
		string subjectText = Localization.instance.Get("Bus Simulator 3D");
		subjectText += " (android v"+DDAplication.getAppVersion()+") ";
		subjectText += Localization.instance.Get("Suggestion");

        string mailtoString = "mailto:"+emailTo+"?subject="+WWW.EscapeURL(subjectText);
        // EscapeURL writes spaces as plus signs; replacing them with %20 keeps the spaces in the
        // mail subject.
        Application.OpenURL(mailtoString.Replace("+","%20"));
	}
}
