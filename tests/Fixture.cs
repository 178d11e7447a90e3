/*
 * Tests run one at a time because they share static state. The constructor gives each test its own
 * temporary saved-data path, resets the host and input, and clears three singletons before scenes
 * are registered. Helpers then load the lobby or a level by stage and level index, and find
 * components by hierarchy path.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, a new saved-data folder and new game singletons.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "busparking-tests", Guid.NewGuid().ToString("N")));
        Host.Reset();
        foreach (Type t in new[] { typeof(BPDataShare), typeof(SHDialogQueue), typeof(SHInstantiatePool) })
        {
            // Sets the private static instance to null, so the next Instance access builds a new
            // object.
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        BPInput.Reset();
        Scenes.Register();
    }

    protected static void StartLobby()
    {
        Scenes.LoadAndWait(BPConstant.sceneLoadLobby, BPConstant.sceneLobby);
    }

    protected static void StartLevel(int stage, int level)
    {
        BPDataShare.Instance.stageIndex = stage;
        BPDataShare.Instance.levelIndex = level;
        // Scene names count from one, so stage index 0 formats its scene name with 1.
        Scenes.LoadAndWait(BPConstant.sceneLoadGame, string.Format(BPConstant.sceneFormat, stage + 1));
        // A level may open with a tips popup; closing it lets the following clicks reach the game.
        if (GameObject.Find("GameTips(Clone)") != null) Scenes.Click("GameTips(Clone)/Body/CloseButton");
    }

    protected static T Get<T>(string path) where T : Component
    {
        return Scenes.Find(path).GetComponent<T>();
    }

    protected static Transform Bus { get { return CarControleScript.cachedBus; } }
}
