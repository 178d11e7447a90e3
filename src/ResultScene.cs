/*
 * Builds the result screen from static fields that gameplay sets before the scene loads. On a win
 * it records the best time and stars, unlocks the next level, and shows messages for a newly
 * reached car or stage. It then plays a win or fail sound and logs an analytics event. The statics
 * are read once in Start, so they must be set before this scene loads.
 */
using UnityEngine;
using LitJson;

public enum FaileReson {
    OutOfTime,
    Crashed,
}

public class ResultScene : MonoBehaviour {
    public AudioClip    audioClipWon;
    public AudioClip    audioClipFailed;

    /// <summary>
    /// Written by gameplay before the result scene loads; Start reads them once.
    /// </summary>
    public static int   starnum = 0;
    public static bool  iswin = false;
    public static float currenttime = 0f;
    public static FaileReson reason = FaileReson.Crashed;
	// Use this for initialization
	void Start () {
        // A starnum of 1 to 3 lights that many star sprites; any other value leaves them as
        // placed.
        if (starnum == 1)
        {
            UISprite Star = transform.FindChild("GameResultStars").FindChild("star1").GetComponent<UISprite>();
            Star.spriteName = "star1";
        }
        if (starnum == 2)
        {
            UISprite Star;
            Star = transform.FindChild("GameResultStars").FindChild("star1").GetComponent<UISprite>();
            Star.spriteName = "star1";
            Star = transform.FindChild("GameResultStars").FindChild("star2").GetComponent<UISprite>();
            Star.spriteName = "star1";
        }
        if (starnum == 3)
        {
            UISprite Star;
            Star = transform.FindChild("GameResultStars").FindChild("star1").GetComponent<UISprite>();
            Star.spriteName = "star1";
            Star = transform.FindChild("GameResultStars").FindChild("star2").GetComponent<UISprite>();
            Star.spriteName = "star1";
            Star = transform.FindChild("GameResultStars").FindChild("star3").GetComponent<UISprite>();
            Star.spriteName = "star1";
        }
        int stageIndex = BPDataShare.Instance.stageIndex;
        int levelIndex = BPDataShare.Instance.levelIndex;

        float bestTime = BPUtility.getBestTime(stageIndex, levelIndex);
        UILabel currTimeLabel = transform.FindChild("CurrentTimeLabel").GetComponent<UILabel>();
        if(!iswin) {
            UISprite winSprite = transform.FindChild("ResultWinSprite").gameObject.GetComponent<UISprite>(); 
            winSprite.spriteName = "you lose";
            currTimeLabel.text = (reason == FaileReson.Crashed ? Localization.instance.Get("Crashed") : Localization.instance.Get("Time is up"));
        }else {
            // A stored best time of 0 means no record yet; with best 0 and a run of 42.5, 42.5 is
            // saved, and with best 40 a run of 38.2 replaces it.
            if(bestTime == 0 || (currenttime < bestTime)) {
                bestTime = currenttime;
                BPUtility.setBestTime(stageIndex, levelIndex, bestTime);    
            }
            //save stars
            if(BPUtility.getLevelStar(stageIndex, levelIndex) < starnum) {
                //save stars
                int allStars = BPUtility.countAllStars();
                // Finds the first car whose star requirement exceeds the total held before this
                // level's stars are saved; the count must come before setLevelStar for this to
                // mean "before".
                int newCarIdx = -1;
                for(int i = 0; i < BPConstant.countBus; ++i) {
                    if(BPConstant.unlockedStars[i] > allStars) {
                        newCarIdx = i;
                        break;
                    }
                }
                BPUtility.setLevelStar(stageIndex, levelIndex, starnum);
                allStars = BPUtility.countAllStars();
                // Shows the message only when the new total reaches that requirement; with a
                // requirement of 30, 28 stars before, and a level going from 1 to 3 stars, the
                // total becomes 30 and it shows.
                if(newCarIdx >= 0 && allStars >= BPConstant.unlockedStars[newCarIdx]) {
                    BPMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), Localization.instance.Get("Unlocked the new car!"), Localization.instance.Get("OK"));
                }
            }

            // From here the indices point at the next level; the analytics event below still names
            // the level that was played.
            levelIndex = levelIndex + 1;
            // Same wrap as ResultNextButton: past the stage's last level go to level 0 of the next
            // stage, and after the last stage back to stage 0.
            if(levelIndex >= BPConstant.countLevel[stageIndex]) {
                levelIndex = 0;
                stageIndex = (stageIndex + 1 >= BPConstant.countStage) ? 0 : (stageIndex + 1);
            }
            if(!BPUtility.isLevelUnlocked(stageIndex, levelIndex)) {
                int totalCount = BPConstant.countLevel[stageIndex];
                // Reaching the middle level of a stage (level 5 when it has 10) announces the
                // following stage if it is still locked; the wrap to stage 0 is never announced.
                if(( levelIndex == totalCount / 2 ) ) {
                    int stageNext = ( stageIndex + 1 >= BPConstant.countStage ) ? 0 : (stageIndex + 1);
                    if(stageNext != 0) {
                        if(!BPUtility.isSceneUnlocked(stageNext)) {
                            string stageNextName = Localization.instance.Get(BPConstant.stageName[stageNext]);
                            BPMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), string.Format(Localization.instance.Get("The {0} has been unlocked!"), stageNextName), Localization.instance.Get("OK"));
                        }
                    }
                }
                // Runs only for a level not yet unlocked, so the stage message above appears once.
                BPUtility.unlockLevel(stageIndex, levelIndex);
            } 
            currTimeLabel.text =  Localization.instance.Get("TIME") + ": " + currenttime.ToString("F2") + "s";
        }
        UILabel bestTimeLabel = transform.FindChild("BestTimeLabel").GetComponent<UILabel>();
        // Hidden while no best time exists, for example after a loss with no earlier win.
        bestTimeLabel.enabled = ( bestTime > 0 );
        if(bestTime > 0) {
            bestTimeLabel.text = Localization.instance.Get("BEST TIME") + ": " + bestTime.ToString("F2") + "s";
        }

        //sound
        NGUITools.PlaySound(iswin ? audioClipWon : audioClipFailed);

        //analytics
        string eventName = string.Format("level-{0}-{1:D2}", BPDataShare.Instance.stageIndex + 1, BPDataShare.Instance.levelIndex + 1);
        JsonData paramJson = new JsonData();
        if(iswin) {
            paramJson["state"] = "Level complete";
            paramJson["Level star"] = starnum;
            paramJson["Level duration"] = currenttime;
        }else {
            paramJson["state"] = "Level failed";
            paramJson["reason"] = (reason == FaileReson.Crashed ? "crashed" : "time out");
        }

        DDAnalytics.FlurryLogEvent(eventName, paramJson.ToJson());
	}
}
