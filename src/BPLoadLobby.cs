/*
 * Starts loading the lobby scene as soon as this object starts.
 */
using UnityEngine;
using System.Collections;

public class BPLoadLobby : MonoBehaviour {
	
	void Start()
	{
		StartCoroutine(LoadLobby());
	}
	
	IEnumerator LoadLobby()
	{
		AsyncOperation async = Application.LoadLevelAsync(BPConstant.sceneLobby);
		yield return async;
	}
}
