/*
 * A click loads the loadLobby scene asynchronously. Clicks are ignored while a level is already
 * loading.
 */
using UnityEngine;
using System.Collections;

public class HomeButton : MonoBehaviour {

	void Start () {
	}
	
	void OnClick()
	{
		if(!Application.isLoadingLevel){
			StartCoroutine(LoadLobby());
		}
	}

	IEnumerator LoadLobby()
	{
		AsyncOperation async = Application.LoadLevelAsync("loadLobby");                                    
		yield return async;
	}
}
