/*
 * Plays one scripted session: it registers the scenes, loads the lobby, clicks through the stage,
 * level and bus-shop dialogs, drives the bus onto the parking spot and prints each screen. Each
 * step waits whole frames, through Host or Scenes.RunUntil, before the next looks up what the game
 * opened.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would, and plays one session from the lobby to the result.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        // The load starts at the loader scene. The wait ends only once the lobby itself is the
        // loaded level and no load is still running.
        Scenes.LoadAndWait(BPConstant.sceneLoadLobby, BPConstant.sceneLobby);
        Console.WriteLine("== Lobby");
        for (int i = 1; i <= BPConstant.countStage; i++) Scenes.Show(Scenes.Find("Stage" + i));

        Scenes.Click("Stage1");
        Host.Run(30);
        Console.WriteLine("== Level dialog");
        // Slots on screen count from 1 and saved progress counts from 0, so slot i reads the stars
        // of level i - 1 of stage 0.
        for (int i = 1; i <= BPConstant.countLevel[0]; i++)
        {
            Transform slot = Scenes.Find("LevelDialog(Clone)/Body/Levels/Level" + i).transform;
            // A slot counts as locked while its lock child is active.
            bool locked = slot.FindChild("lock").gameObject.activeSelf;
            Console.WriteLine("  Level " + i + ": " + (locked ? "locked" : slot.FindChild("Label").GetComponent<UILabel>().text + ", stars " + BPUtility.getLevelStar(0, i - 1)));
        }
        Scenes.Show(Scenes.Find("LevelDialog(Clone)/Body/PageIndex"));

        Scenes.Click("LevelDialog(Clone)/Body/Levels/Level1/Image Button");
        Console.WriteLine("== Bus shop");
        Scenes.Show(Scenes.Find("BusShop(Clone)/Body"));

        Scenes.Click("BusShop(Clone)/Body/PlayButton");
        Scenes.RunUntil(() => Application.loadedLevelName == "level1");
        Host.Step();
        Console.WriteLine("== Level " + Scenes.Find("LevelName").GetComponent<UILabel>().text);
        Scenes.Click("GameTips(Clone)/Body/CloseButton");
        Scenes.Press("MotorButton", true);
        UILabel time = Scenes.Find("TimeLabel").GetComponent<UILabel>();
        UILabel parked = Scenes.Find("UI Root (2D)").transform.FindChild("Camera/Anchor/Panel/AnchorCenter/ProgressBar/ProgressLabel").GetComponent<UILabel>();
        Scenes.DriveTo(Scenes.Find("ParkPosition").transform.position);
        Console.WriteLine("Time left " + time.text + ", parked " + parked.text);

        Scenes.RunUntil(() => GameObject.Find("PreResult(Clone)") != null);
        Host.Run(10);
        Scenes.Click("PreResult(Clone)/Body");
        Host.Step();
        Console.WriteLine("== Result");
        Scenes.Show(Scenes.Find("GameResult(Clone)/ResultScene"));
        // Level index 1 of stage 0 is the second level, which players see as 1-2.
        Console.WriteLine("Level 1-2 unlocked: " + BPUtility.isLevelUnlocked(0, 1));
    }
}
