/*
 * Removes the settings popup from the dialog queue when clicked.
 */
using UnityEngine;

public class BPSettingButtonClose : MonoBehaviour 
{
	public BPSetting setting;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnClick() 
	{
		SHDialogQueue.Instance.RemoveDialog(setting.gameObject);
	}
}
