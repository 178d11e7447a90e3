/*
 * A click clears the BPInput pause flag and removes the assigned Resume dialog from the
 * SHDialogQueue.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {
    public GameObject Resume = null;
	// Use this for initialization
	void Start () {
	}

    void OnClick() {
        BPInput.isGamePaused = false;
        SHDialogQueue.Instance.RemoveDialog(Resume);
    }
}
