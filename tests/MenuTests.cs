/*
 * Drives the lobby menus with seeded progress and clicks. Each test writes stars, unlocks or
 * settings through the game's own helpers, loads the lobby, clicks objects by hierarchy path, and
 * checks labels, sprites, panel clip ranges and shared data. Host.Step, Host.Run and
 * Scenes.RunUntil advance frames wherever opening, scrolling or loading takes time. A Host.Reset
 * placed between a write and a read shows which values persist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StageSelectShowsStarsOrALockAndOpensTheLevelDialog()
    {
        BPUtility.setLevelStar(0, 0, 3);
        BPUtility.setLevelStar(0, 1, 2);
        // In this test, unlocking level index 5 is enough to open Stage2; ProgressRules shows that
        // index 4 is not.
        BPUtility.unlockLevel(0, 5);
        StartLobby();

        Assert.Equal("FACTORY", Get<UILabel>("Stage1/Title").text);
        // The 5 is the 3 + 2 stars set on the first two levels.
        Assert.Equal("5/30", Get<UILabel>("Stage1/Stars/Count").text);
        Assert.Equal("0/30", Get<UILabel>("Stage2/Stars/Count").text);
        Assert.Null(GameObject.Find("Stage1/lock"));
        Assert.NotNull(GameObject.Find("Stage3/lock"));
        Assert.Null(GameObject.Find("Stage3/Stars"));

        // A locked stage answers the click with a message box instead of the level dialog.
        Scenes.Click("Stage3");
        Assert.Equal("Please complete the first five levels in last scene!", Get<UILabel>("MessageBox(Clone)/BgDlg/ContentLabel").text);
        Assert.Null(GameObject.Find("LevelDialog(Clone)"));
        Scenes.Click("MessageBox(Clone)/BgDlg/YesButton");
        Host.Step();

        Scenes.Click("Stage2");
        // Stage indexes count from zero, so Stage2 stores 1.
        Assert.Equal(1, BPDataShare.Instance.stageIndex);
        Assert.NotNull(GameObject.Find("LevelDialog(Clone)/Body"));
    }

    [Fact]
    public void ProgressRules()
    {
        // On a fresh save, only the first level of the first stage is open.
        Assert.True(BPUtility.isLevelUnlocked(0, 0));
        Assert.False(BPUtility.isLevelUnlocked(0, 1));
        Assert.False(BPUtility.isSceneUnlocked(1));
        BPUtility.unlockLevel(0, 4);
        Assert.False(BPUtility.isSceneUnlocked(1));
        // Unlocking the level at half of stage 0's level count opens stage 1, where again only
        // level 0 is open.
        BPUtility.unlockLevel(0, BPConstant.countLevel[0] / 2);
        Assert.True(BPUtility.isSceneUnlocked(1));
        Assert.True(BPUtility.isLevelUnlocked(1, 0));
        Assert.False(BPUtility.isLevelUnlocked(1, 1));
        Assert.False(BPUtility.isSceneUnlocked(2));

        BPUtility.setLevelStar(0, 9, 3);
        BPUtility.setLevelStar(3, 0, 1);
        // Stage 0 holds only the 3 stars of level 9, and the total adds the 1 star from stage 3,
        // giving 4.
        Assert.Equal(3, BPUtility.countSceneStars(0));
        Assert.Equal(4, BPUtility.countAllStars());
        BPUtility.setBestTime(1, 2, 12.5f);
        // The best time and the stars survive Host.Reset, so they are read back from saved data
        // rather than memory.
        Host.Reset();
        Assert.Equal(12.5f, BPUtility.getBestTime(1, 2));
        Assert.Equal(3, BPUtility.getLevelStar(0, 9));

        // HD support follows Screen.width; it turns true once the width is set to 1136.
        Assert.False(BPUtility.isHdSupported());
        Screen.width = 1136;
        Assert.True(BPUtility.isHdSupported());
    }

    [Fact]
    public void LevelDialogShowsStarsLocksAndPages()
    {
        BPUtility.setLevelStar(0, 0, 2);
        BPUtility.unlockLevel(0, 1);
        StartLobby();
        Scenes.Click("Stage1");
        Host.Run(5);

        const string levels = "LevelDialog(Clone)/Body/Levels/";
        Assert.Equal("1", Get<UILabel>(levels + "Level1/Label").text);
        // With 2 stars, the first two sprites show star_2 and the third shows star_1.
        Assert.Equal(new[] { "star_2", "star_2", "star_1" }, new[] { 1, 2, 3 }.Select(i => Get<UISprite>(levels + "Level1/star" + i).spriteName));
        Assert.True(Get<UILabel>(levels + "Level2/Label").enabled);
        Assert.Null(GameObject.Find(levels + "Level2/lock"));
        // Level index 1 was unlocked, so Level2 is open; Level3 gets a lock, a hidden label and a
        // disabled button.
        Assert.NotNull(GameObject.Find(levels + "Level3/lock"));
        Assert.False(Get<UILabel>(levels + "Level3/Label").enabled);
        Assert.False(Get<UIImageButton>(levels + "Level3/Image Button").isEnabled);
        Assert.Equal("page_white", Get<UISprite>("LevelDialog(Clone)/Body/PageIndex/Dot1").spriteName);

        Scenes.Click("LevelDialog(Clone)/Body/PageIndex/Dot2");
        // One page is 800 wide, so the second dot scrolls the clip x to 800 and the dot sprites
        // swap.
        Assert.Equal(800, Get<UIPanel>(levels.TrimEnd('/')).clipRange.x);
        Assert.Equal("page_white", Get<UISprite>("LevelDialog(Clone)/Body/PageIndex/Dot2").spriteName);
        Assert.Equal("page_gray", Get<UISprite>("LevelDialog(Clone)/Body/PageIndex/Dot1").spriteName);

        // A drag that stops short of a page springs back to the nearest one.
        UIDraggablePanel drag = Get<UIDraggablePanel>(levels.TrimEnd('/'));
        // A 300 move is less than half of the 800 page, so 60 frames later the clip x is back
        // within 1 of 800.
        drag.MoveRelative(new Vector3(300, 0, 0));
        drag.onDragFinished();
        Host.Run(60);
        Assert.Equal(800, drag.panel.clipRange.x, 1);

        // A locked level's button opens nothing.
        Scenes.Click(levels + "Level3/Image Button");
        Assert.Null(GameObject.Find("BusShop(Clone)"));
        // The open level stores its zero-based index, then the bus shop replaces the level dialog.
        Scenes.Click(levels + "Level2/Image Button");
        Assert.Equal(1, BPDataShare.Instance.levelIndex);
        Assert.NotNull(GameObject.Find("BusShop(Clone)/Body"));
        Assert.Null(GameObject.Find("LevelDialog(Clone)/Body"));
    }

    [Fact]
    public void MenuFromAGameReopensTheLevelDialogOnThatLevelsPage()
    {
        BPUtility.unlockLevel(0, 7);
        // Level index 7 lies on the dialog's second page, which is what the lobby must restore
        // after the menu button.
        StartLevel(0, 7);
        Scenes.Click("PauseButton");
        Scenes.Click("Pause(Clone)/Body/MenuButton");
        Scenes.RunUntil(() => Application.loadedLevelName == BPConstant.sceneLobby);
        Host.Run(3);

        // The flag that asked for the dialog is cleared once the dialog has reopened.
        Assert.False(BPDataShare.Instance.showLevelDialog);
        Assert.Equal("page_white", Get<UISprite>("LevelDialog(Clone)/Body/PageIndex/Dot2").spriteName);
        Assert.Equal(800, Get<UIPanel>("LevelDialog(Clone)/Body/Levels").clipRange.x);
    }

    [Fact]
    public void BusShopPagesTurnsTheBusAndPlayLoadsTheLevel()
    {
        StartLobby();
        BPUtility.PopBusShopDialog(null);
        Host.Run(2);
        const string shop = "BusShop(Clone)/Body/";
        // On the first page only the right arrow works; after one right click the clip reaches 800
        // and only the left arrow works.
        Assert.False(Get<UIImageButton>(shop + "LeftArrow").isEnabled);
        Assert.True(Get<UIImageButton>(shop + "RightArrow").isEnabled);
        Quaternion before = Scenes.Find(shop + "Buses/Bus").transform.rotation;
        Scenes.Click(shop + "RightArrow");
        Host.Run(90);
        Assert.Equal(800, Get<UIPanel>(shop + "Buses").clipRange.x, 1);
        Assert.True(Get<UIImageButton>(shop + "LeftArrow").isEnabled);
        // The bus model turns while the page scrolls, so its y angle differs from before.
        Assert.False(Get<UIImageButton>(shop + "RightArrow").isEnabled);
        Assert.NotEqual(before.eulerAngles.y, Scenes.Find(shop + "Buses/Bus").transform.eulerAngles.y);

        Scenes.Click(shop + "CloseButton");
        Host.Step();
        Assert.Null(GameObject.Find("BusShop(Clone)"));
        // Closing the shop loads no level.
        Assert.False(Application.isLoadingLevel);

        // Play goes through the loading scene first, then opens "level3" for stage index 2.
        BPDataShare.Instance.stageIndex = 2;
        BPUtility.PopBusShopDialog(null);
        Host.Step();
        Scenes.Click(shop + "PlayButton");
        Assert.Equal(BPConstant.sceneLoadGame, Application.loadedLevelName);
        Scenes.RunUntil(() => Application.loadedLevelName == "level3");
    }

    [Fact]
    public void SettingsShowTheVersionToggleSoundAndMailUs()
    {
        // The version label is built from DDJni.appVersion.
        DDJni.appVersion = "2.3";
        StartLobby();
        Scenes.Click("SettingButton");
        const string bar = "Setting(Clone)/AnchorCenter/SettingBar/";
        Assert.Equal("Setting", Get<UILabel>(bar + "LabelTitle").text);
        Assert.Equal("Sound", Get<UILabel>(bar + "LabelSound").text);
        Assert.Equal("Control", Get<UILabel>(bar + "LabelControl").text);
        Assert.Equal("Version 2.3", Get<UILabel>(bar + "LabelVersion").text);
        Assert.Equal("on", Get<UISprite>(bar + "SoundButton").spriteName);

        // One click mutes the listener and saves the setting as 0 under kSoundOn.
        Scenes.Click(bar + "SoundButton");
        Assert.Equal("off", Get<UISprite>(bar + "SoundButton").spriteName);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt(BPConstant.kSoundOn, 1));

        Scenes.Click(bar + "ContactButton");
        string url = Host.OpenedUrls.Single();
        Assert.StartsWith("mailto:feedback@studio.example?subject=", url);
        // The percent-encoded subject ends with the platform and the same version string.
        Assert.EndsWith("%20%28android%20v2.3%29%20Suggestion", url);

        Scenes.Click(bar + "CloseButton");
        Assert.Null(GameObject.Find("Setting(Clone)"));

        // Quit, then start again: the sound stays off.
        Scenes.Find("DDAplication").SendMessage("confirmExitApplicatonMsg", "");
        Host.Reset();
        typeof(BPDataShare).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // A new BPDataShare applies the saved sound setting, so the volume is 0 again after the
        // restart.
        Assert.NotNull(BPDataShare.Instance);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void MessageBoxButtonsFollowTheMaskAndReportThePressedButton()
    {
        StartLobby();
        var pressed = new System.Collections.Generic.List<BPButton>();
        // With no second button and the default mask, the box shows Yes and Close but no No, and
        // places Yes at x 4.2.
        BPMessageBox.ShowMessageBox("Title", "Text", "OK", null, b => pressed.Add(b));
        Host.Step();
        const string box = "MessageBox(Clone)/BgDlg/";
        Assert.Equal("Title", Get<UILabel>(box + "TitleLabel").text);
        Assert.Equal("OK", Get<UILabel>(box + "YesButton/YesLabel").text);
        Assert.Null(GameObject.Find(box + "NoButton"));
        Assert.NotNull(GameObject.Find(box + "CloseButton"));
        // The Yes button and its label are each checked against a fixed x position.
        Assert.Equal(4.2f, Scenes.Find(box + "YesButton").transform.localPosition.x);
        Assert.Equal(3.0f, Scenes.Find(box + "YesButton/YesLabel").transform.localPosition.x);

        Scenes.Click(box + "CloseButton");
        Assert.Equal(new[] { BPButton.Close }, pressed);
        Assert.Null(GameObject.Find("MessageBox(Clone)"));

        // The YES_NO mask drops Close and moves Yes to x 2; each pressed button reaches the
        // callback, and the box closes.
        BPMessageBox.ShowMessageBox("Title", "Text", "Yes", "No", b => pressed.Add(b), BPMessageBox.maskYES_NO);
        Host.Step();
        Assert.Null(GameObject.Find(box + "CloseButton"));
        Assert.Equal(2f, Scenes.Find(box + "YesButton").transform.localPosition.x);
        Assert.Equal("No", Get<UILabel>(box + "NoButton/NoLabel").text);
        Scenes.Click(box + "NoButton");
        Assert.Equal(BPButton.No, pressed.Last());
        Assert.Null(GameObject.Find("MessageBox(Clone)"));
    }
}
