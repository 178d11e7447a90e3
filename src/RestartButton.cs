/*
 * A click loads the loadGame scene asynchronously. Clicks are ignored while a level is loading.
 */
using UnityEngine;
using System.Collections;

public class RestartButton : MonoBehaviour {

	void Start () {
	}
	
	void OnClick()
	{
		if(!Application.isLoadingLevel){
			StartCoroutine(LoadGame());
		}
	}

	IEnumerator LoadGame()
	{
		AsyncOperation async = Application.LoadLevelAsync("loadGame");                                    
		yield return async;
	}
}
