/*
 * Builds each game scene from text in the indented, one-object-a-line prefab format and registers
 * these builders with Host under the scene names from BPConstant. The other helpers drive the game
 * from outside. They send the messages a UI's input would send, set the bus's velocity, and step
 * frame by frame until a condition holds or a frame limit runs out. Show prints an object tree
 * with the text of its labels and the names of its sprites.
 */
using System;
using UnityEngine;

/// <summary>
/// The engine's part: each scene built as Unity would load it, with only the objects that the
/// scripts look up or bind, and the input that NGUI and the driver would give.
/// </summary>
public static class Scenes
{
    const string Lobby = @"
Lobby: BPLobby
SettingButton: BPButtonSetting
DDAplication: DDAplication, DDAD, DDAnalytics
";

    /// <summary>
    /// {0} is the number in the object's name, counted from 1, and {1} is its stageIndex, counted
    /// from 0. For example, the first button is Stage1 with stageIndex=0.
    /// </summary>
    const string StageButton = @"
Stage{0}: BPButtonStage(stageIndex={1}; titleLabel=Title; starLabel=Stars/Count)
  Title: UILabel
  Stars
    Count: UILabel
  lock
";

    const string LoadGame = @"
Loader: BPLoadGame
Loading: BPLoadingRotation(loadingTexts=Label)
  Label: UILabel(text=Loading)
";

    // The level art is missing, so the scene holds the start and parking positions.
    const string Level = @"
StartPosition: StartPositionInit(groundY=0)
ParkPosition: Transform(localPosition=0,0,30)
UI Root (2D)
  Camera: Camera
    Anchor
      Panel: BPGUIInit(guiAtlasRef=Camera/Anchor/Panel/Atlases/Gui; gui2AtlasRef=Camera/Anchor/Panel/Atlases/Gui2; settingAtlasRef=Camera/Anchor/Panel/Atlases/Setting; levelNameLabel=Camera/Anchor/Panel/LevelName)
        AnchorCenter
          ProgressBar: UISlider
            ProgressLabel: UILabel
          jinxing: UISprite, WarningIcon
        TimeLabel: UILabel
        star1: UISlider
        star2: UISlider
        star3: UISlider
        LevelName: UILabel
        Atlases
          Gui: UIAtlas
          Gui2: UIAtlas
          Setting: UIAtlas
        SteeringWheel: Transform(localPosition=-3,-2,10), BPWheelControl(nguiCamera=Camera)
        MotorButton: UISprite, BPButtonMotor
        BrakeButton: UISprite, BPButtonBrake
        GearButton: UISprite, BPButtonGear
        CameraSwitch: BPCameraSwitch(mirrorTop=Camera/Anchor/Panel/MirrorTop; mirrorLeft=Camera/Anchor/Panel/MirrorLeft; mirrorRight=Camera/Anchor/Panel/MirrorRight)
        MirrorTop inactive: UISprite
        MirrorLeft inactive: UISprite
        MirrorRight inactive: UISprite
        DragHit: BPDragHit
        PauseButton: PauseButton
        CarChange: CarChange
MainCamera: Camera, CarCameraScript, CameraRatio
GameManager: InitGame, JudgeParking
ParkingArrow: Renderer, jiantou
ParkingArrowV: jiantouV
Traffic: BornTexi(fromArea=From; toArea=To; hitTags=Bus|AiTexi)
  From: Transform(localPosition=20,0,-20)
  To: Transform(localPosition=20,0,40)
Gate: Transform(localPosition=-15,0,15), Rigidbody, zhamen(zhuang=Pole)
  Pole: Transform(localRotation=0,0,10), BoxCollider(size=6,0.3,0.3)
Wall: Transform(localPosition=0,1.5,-12), BoxCollider(size=6,3,1), Renderer
";

    public static void Register()
    {
        // The loader scene holds one object, whose BPLoadLobby then asks for the lobby, so callers
        // wait for the lobby's name rather than this one.
        Host.RegisterScene(BPConstant.sceneLoadLobby, () => Host.Load("Loader: BPLoadLobby"));
        Host.RegisterScene(BPConstant.sceneLobby, () =>
        {
            Host.Load(Lobby);
            // Each stage button is loaded as a separate root next to the lobby objects, filled
            // from the loop index as described on StageButton.
            for (int i = 0; i < BPConstant.countStage; i++) Host.Load(string.Format(StageButton, i + 1, i));
        });
        Host.RegisterScene(BPConstant.sceneLoadGame, () => Host.Load(LoadGame));
        // Every stage's scene name, built from sceneFormat, loads the same Level text.
        for (int i = 1; i <= BPConstant.countStage; i++) Host.RegisterScene(string.Format(BPConstant.sceneFormat, i), () => Host.Load(Level));
    }

    public static void RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        // done is checked before each frame, so a condition that is already true costs no frame.
        // At most maxFrames frames are stepped, and the check after the last of them throws if
        // done is still false.
        for (int i = 0; !done(); i++)
        {
            if (i == maxFrames) throw new TimeoutException("The game did not get there in " + maxFrames + " frames");
            Host.Step();
        }
    }

    public static void LoadAndWait(string scene, string arrival)
    {
        Application.LoadLevelAsync(scene);
        RunUntil(() => Application.loadedLevelName == arrival && !Application.isLoadingLevel);
        Host.Step();
    }

    public static GameObject Find(string path)
    {
        // A missing path throws instead of returning null, so a screen that did not open stops the
        // run at its first lookup, and the path is in the message.
        return GameObject.Find(path) ?? throw new InvalidOperationException("Nothing is shown at " + path);
    }

    // The messages that NGUI's input sends, followed by a frame.
    public static void Click(string path)
    {
        // SendMessage calls the method of that name on the object's components. The frame after it
        // lets the game react before the next input.
        Find(path).SendMessage("OnClick");
        Host.Step();
    }

    public static void Press(string path, bool down)
    {
        Find(path).SendMessage("OnPress", down);
        Host.Step();
    }

    public static void Drag(string path, Vector2 delta)
    {
        Find(path).SendMessage("OnDrag", delta);
        Host.Step();
    }

    // Drives the bus, as its driver would, through its rigidbody's velocity, and stops it there.
    public static void DriveTo(Vector3 target, float speed = 10f)
    {
        // cachedBus must already be set by the loaded level. The loop gives up after 2000 frames,
        // even if the target was not reached.
        Rigidbody body = CarControleScript.cachedBus.rigidbody;
        for (int i = 0; i < 2000; i++)
        {
            // Height is dropped, so only distance along the ground counts toward arrival. The loop
            // also stops as soon as BPInput reports the game as over.
            Vector3 offset = target - body.transform.position;
            offset.y = 0;
            if (offset.magnitude < 0.01f || BPInput.isGameOver) break;
            // Speed is capped at the distance one frame can cover, so the last frame lands on the
            // target instead of overshooting. For example, 0.05 left at a deltaTime of 0.02 gives
            // min(10, 2.5) = 2.5.
            body.velocity = offset.normalized * Math.Min(speed, offset.magnitude / Time.deltaTime);
            Host.Step();
        }
        // Clearing the velocity and running one frame leaves the bus standing when control
        // returns.
        body.velocity = Vector3.zero;
        Host.Step();
    }

    // What a screen shows: its active labels and sprites.
    public static void Show(GameObject root, string indent = "  ")
    {
        // An inactive object ends the walk there, so nothing under it is printed.
        if (!root.activeSelf) return;
        UILabel label = root.GetComponent<UILabel>();
        UISprite sprite = root.GetComponent<UISprite>();
        // A label with text wins. Otherwise a sprite with a name is printed in brackets, and
        // failing both only the object's name.
        if (label != null && label.enabled && label.text != "") Console.WriteLine(indent + root.name + ": " + label.text);
        else if (sprite != null && sprite.enabled && sprite.spriteName != null) Console.WriteLine(indent + root.name + ": [" + sprite.spriteName + "]");
        else Console.WriteLine(indent + root.name);
        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < root.transform.childCount; i++) Show(root.transform.GetChild(i).gameObject, indent + "  ");
    }
}
