/*
 * Checks the end-of-level flow: the pre-result orbit, the result dialog, saved stars, best times
 * and unlocks, the analytics events, and the next-level dialog. Most tests start a level, then
 * call ShowResult to fill ResultScene's static fields and pop the result dialog. They read that
 * dialog's sprites and labels through the path helpers, and read saved progress back through
 * BPUtility.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    /// <summary>
    /// Sets the static fields the result dialog reads, then steps one frame so the dialog is built.
    /// The reason is always Crashed, which only shows on a loss.
    /// </summary>
    static void ShowResult(bool win, int stars, float time)
    {
        ResultScene.iswin = win;
        ResultScene.starnum = stars;
        ResultScene.currenttime = time;
        ResultScene.reason = FaileReson.Crashed;
        BPUtility.PopGameResultDialog();
        Host.Step();
    }

    /// <summary>
    /// Both helpers look up paths under the result dialog's ResultScene object.
    /// </summary>
    static string Sprite(string path) { return Get<UISprite>("GameResult(Clone)/ResultScene/" + path).spriteName; }
    static string Label(string path) { return Get<UILabel>("GameResult(Clone)/ResultScene/" + path).text; }

    [Fact]
    public void PreResultOrbitsShowsTheCrashTipAndAClickSkipsIt()
    {
        StartLevel(0, 1);
        // Forcing game over mid-level counts as a loss, so the pre-result shows the crash tip.
        BPInput.isGameOver = true;
        Host.Run(2);
        Assert.False(ResultScene.iswin);
        Transform tip = Scenes.Find("PreResult(Clone)/Body/CrashTips").transform;
        Transform camera = CarCameraScript.current.cachedTransform;
        float yaw = camera.eulerAngles.y, largest = 0;
        for (int i = 0; i < 40; i++)
        {
            Host.Step();
            largest = System.Math.Max(largest, tip.localScale.x);
            // On the 30th frame (i is 29) the camera has orbited 30 degrees, one degree per frame.
            if (i == 29) Assert.Equal(yaw + 30f, camera.eulerAngles.y, 1);
        }
        // The tip grows to full size, then shrinks back to zero over the next 40 frames.
        Assert.Equal(1f, largest, 2);
        Host.Run(40);
        Assert.Equal(0f, tip.localScale.x, 2);

        Scenes.Click("PreResult(Clone)/Body");
        Host.Step();
        Assert.Null(GameObject.Find("PreResult(Clone)"));
        Assert.NotNull(GameObject.Find("GameResult(Clone)/ResultScene"));

        // Left alone, the pre-result gives way to the result once its orbit ends.
        ResultScene.iswin = true;
        // After a win the pre-result has no crash tip, and it closes itself within 400 frames.
        BPUtility.PopGamePreResultDialog();
        Host.Step();
        Assert.Null(GameObject.Find("PreResult(Clone)/Body/CrashTips"));
        Scenes.RunUntil(() => GameObject.Find("PreResult(Clone)") == null, 400);
    }

    [Fact]
    public void ResultSavesStarsAndBestTimeAndUnlocksTheNextLevel()
    {
        StartLevel(0, 2);
        BPUtility.setBestTime(0, 2, 30f);
        // 41.5 s does not beat the stored 30 s, so the best time stays. Two stars are saved, and
        // the next level unlocks without any message box.
        ShowResult(true, 2, 41.5f);
        Assert.Equal(new[] { "star1", "star1", "star0" }, new[] { 1, 2, 3 }.Select(i => Sprite("GameResultStars/star" + i)));
        Assert.Equal("you win", Sprite("ResultWinSprite"));
        Assert.Equal("TIME: 41.50s", Label("CurrentTimeLabel"));
        Assert.Equal("BEST TIME: 30.00s", Label("BestTimeLabel"));
        Assert.Equal(2, BPUtility.getLevelStar(0, 2));
        Assert.True(BPUtility.isLevelUnlocked(0, 3));
        Assert.Null(GameObject.Find("MessageBox(Clone)"));

        // A later one-star run keeps the saved two stars but lowers the best time to 20.
        ShowResult(true, 1, 20f);
        Assert.Equal(2, BPUtility.getLevelStar(0, 2));
        Assert.Equal(20f, BPUtility.getBestTime(0, 2));

        // A loss changes neither the best time nor the unlocks.
        ShowResult(false, 0, 5f);
        Assert.Equal("you lose", Sprite("ResultWinSprite"));
        Assert.Equal("Crashed", Label("CurrentTimeLabel"));
        Assert.Equal(20f, BPUtility.getBestTime(0, 2));
        Assert.False(BPUtility.isLevelUnlocked(0, 4));
        var analytics = DDJni.calls.Last(c => c.Key == "flurryLogEvent").Value;
        // The event name is one-based: stage 0, level 2 becomes "level-1-03".
        Assert.Equal("level-1-03", analytics[0]);
        Assert.Equal("{\"state\":\"Level failed\",\"reason\":\"crashed\"}", analytics[1]);
    }

    [Fact]
    public void WinningNamesTheLevelPlayedInTheAnalyticsEvent()
    {
        StartLevel(0, 0);
        ShowResult(true, 3, 12f);
        var analytics = DDJni.calls.Last(c => c.Key == "flurryLogEvent").Value;
        Assert.Equal("level-1-01", analytics[0]);
        Assert.Contains("\"state\":\"Level complete\"", (string)analytics[1]);
        Assert.Contains("\"Level star\":3", (string)analytics[1]);
    }

    [Fact]
    public void TheMiddleLevelUnlocksTheNextStageAndStarsUnlockACar()
    {
        // level / 2 + level / 3 gives 0, 0, 1 and 2, so levels 0 to 3 get 3, 3, 2 and 1 stars.
        // With 3 more on level 4, the total is 12.
        for (int level = 0; level < 4; level++) BPUtility.setLevelStar(0, level, 3 - level / 2 - level / 3);
        StartLevel(0, 4);
        ShowResult(true, 3, 10f);
        Assert.True(BPUtility.isSceneUnlocked(1));
        // Both message boxes exist at once, the car message before the stage message.
        string[] messages = Host.Objects.Where(g => g.name == "ContentLabel").Select(g => g.GetComponent<UILabel>().text).ToArray();
        Assert.Equal(new[] { "Unlocked the new car!", "The CITY has been unlocked!" }, messages);
        // Only the front message box shows; closing it brings the next one, then the result.
        Assert.Null(GameObject.Find("GameResult(Clone)/ResultScene"));
        Scenes.Click("MessageBox(Clone)/BgDlg/CloseButton");
        Scenes.Click("MessageBox(Clone)/BgDlg/CloseButton");
        Assert.NotNull(GameObject.Find("GameResult(Clone)/ResultScene"));
    }

    [Fact]
    public void DoneLeadsToTheShopThenNextLoadsTheNextLevel()
    {
        StartLevel(0, 0);
        ShowResult(true, 3, 10f);
        // Done opens the bus shop. Closing the shop opens the next dialog, with restart moved to x
        // = -2 beside the next button.
        Scenes.Click("GameResult(Clone)/ResultScene/ResultDoneButton");
        Scenes.Click("BusShop(Clone)/Body/CloseButton");
        Host.Step();
        Assert.NotNull(GameObject.Find("GameNext(Clone)/Body/ResultNextButton"));
        Assert.Equal(-2f, Scenes.Find("GameNext(Clone)/Body/RestartButton").transform.localPosition.x);
        Scenes.Click("GameNext(Clone)/Body/ResultNextButton");
        // Next sets the level index before the scene loads, so "level1" is reloaded as level
        // "1-2".
        Assert.Equal(1, BPDataShare.Instance.levelIndex);
        Scenes.RunUntil(() => Application.loadedLevelName == "level1");
        Host.Step();
        Assert.Equal("1-2", Get<UILabel>("LevelName").text);

        // The next level is locked after a loss: retry takes the centre.
        ShowResult(false, 0, 10f);
        BPUtility.PopGameNextDialog();
        Host.Step();
        Assert.Null(GameObject.Find("GameNext(Clone)/Body/ResultNextButton"));
        Assert.Equal(Vector3.zero, Scenes.Find("GameNext(Clone)/Body/RestartButton").transform.localPosition);
    }

    [Fact]
    public void NextAfterAStagesLastLevelGoesToTheLobby()
    {
        // Level 9 is the last of stage 0. With stage 1's first level unlocked, Next from here
        // loads the lobby and leaves stageIndex at 0.
        BPUtility.unlockLevel(0, 9);
        StartLevel(0, 9);
        BPUtility.unlockLevel(1, 0);
        BPUtility.PopGameNextDialog();
        Host.Step();
        Scenes.Click("GameNext(Clone)/Body/ResultNextButton");
        Scenes.RunUntil(() => Application.loadedLevelName == BPConstant.sceneLobby);
        Assert.Equal(0, BPDataShare.Instance.stageIndex);
    }
}
