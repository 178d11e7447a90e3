/*
 * On lobby start, consumes the one-shot shared flag and reopens the level dialog at the saved
 * stage and level.
 */
using UnityEngine;

public class BPLobby : MonoBehaviour 
{	
	public GameObject[] uiPrefabs;

	// Use this for initialization
	void Start () 
	{
		if(BPDataShare.Instance.showLevelDialog == true)
		{
			BPDataShare.Instance.showLevelDialog = false;
			BPUtility.PopDialogLevel(
				BPDataShare.Instance.stageIndex,
				BPDataShare.Instance.levelIndex);
		}
	}
}
