/*
 * Next button on the result screen. On Start it works out the following level, wrapping to the
 * next stage and from the last stage back to stage 0. If that level is locked it moves the retry
 * button to the centre and destroys itself. On click it loads the next level of the same stage, or
 * the lobby at the stage's end.
 */
using UnityEngine;
using System.Collections;

public class ResultNextButton : MonoBehaviour {
    public UISprite     buttonSprite;
    public Transform    transformRetry;

	// Use this for initialization
	void Start () {
        int stageIndex = BPDataShare.Instance.stageIndex;
        int levelIndex = BPDataShare.Instance.levelIndex + 1;
        // Example: with countLevel[stage] = 10 and levelIndex 9, the check sees 10 and moves to
        // level 0 of the next stage.
        if(levelIndex >= BPConstant.countLevel[stageIndex]) {
            levelIndex = 0;
            stageIndex = (stageIndex + 1 >= BPConstant.countStage) ? 0 : (stageIndex + 1);
        }

        if(!BPUtility.isLevelUnlocked(stageIndex, levelIndex)) {
            transformRetry.localPosition = Vector3.zero;
            Destroy(gameObject);
        } 
	}

    void OnClick() {
        // Ignores clicks while a level is loading, so repeated taps don't start a second load.
        if(Application.isLoadingLevel) {
            return;
        }
        int stageIndex = BPDataShare.Instance.stageIndex;
        int levelIndex = BPDataShare.Instance.levelIndex + 1;
        // Unlike Start, reaching the stage's end goes to the lobby instead of moving to the next
        // stage.
        if(levelIndex >= BPConstant.countLevel[stageIndex]) {
            StartCoroutine(LoadLobby());
        }else {
            BPDataShare.Instance.levelIndex = levelIndex;
            StartCoroutine(LoadGame());
        }
    }

    IEnumerator LoadGame() {
        AsyncOperation async = Application.LoadLevelAsync("loadGame");
        yield return async;
    }

    IEnumerator LoadLobby() {
        AsyncOperation async = Application.LoadLevelAsync("loadLobby");
        yield return async;
    }
}
