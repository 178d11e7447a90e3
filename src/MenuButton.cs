/*
 * Sets showLevelDialog and then loads the loadLobby scene asynchronously. Clicks are ignored while
 * a level is loading.
 */
using UnityEngine;
using System.Collections;

public class MenuButton : MonoBehaviour {

	void Start () {
	}
	
	void OnClick()
	{
		if(!Application.isLoadingLevel){
			BPDataShare.Instance.showLevelDialog = true;
			StartCoroutine(LoadLobby());
		}
	}

	IEnumerator LoadLobby()
	{
		AsyncOperation async = Application.LoadLevelAsync("loadLobby");                                    
		yield return async;
	}
}
