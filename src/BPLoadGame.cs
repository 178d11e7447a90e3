/*
 * Loads the current stage's scene asynchronously on start. Its name is "level" plus the one-based
 * stage number, so stage index 0 loads level1.
 */
using UnityEngine;
using System.Collections;

public class BPLoadGame : MonoBehaviour {
	
	void Start()
	{
		StartCoroutine(LoadGame());
	}
	
	IEnumerator LoadGame()
	{
		int stageIndex = BPDataShare.Instance.stageIndex;
		string levelName = string.Format("level{0}", stageIndex + 1);
		AsyncOperation async = Application.LoadLevelAsync(levelName);                                    
		yield return async;
	}
}
