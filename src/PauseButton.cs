/*
 * A click sets the shared pause flag and opens the pause dialog.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	void Start () {
	}
	
	void OnClick()
	{
		BPInput.isGamePaused = true;
		BPUtility.PopGamePauseDialog();
	}
}
