/*
 * Drives the game's scenes through the shared test host. Each test sets static input and
 * data-share fields, loads or starts a level, then advances frames with Host.Step or Host.Run. It
 * then reads back scene objects, static flags and UI widgets. Presses, clicks and drags go through
 * Scenes so they reach the same UI handlers a player would. Static state such as BPInput and
 * ResultScene carries over between calls within a test, so tests set it before loading and then
 * check that level start resets it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void LoadingScenesLeadOnAndTheSpinnerTurns()
    {
        // Stage index 1 selects the second stage, which is why the loader ends up in "level2"
        // below.
        BPDataShare.Instance.stageIndex = 1;
        Application.LoadLevelAsync(BPConstant.sceneLoadGame);
        Host.Step();
        Transform spinner = Scenes.Find("Loading").transform;
        UILabel label = Get<UILabel>("Loading/Label");
        // Both checks come from a single 0.1 s frame: 324 is -36 degrees wrapped into 0..360, and
        // the label has faded from 1 to 0.9.
        Host.Step(0.1f);
        Assert.Equal(324f, spinner.eulerAngles.z, 3);
        Assert.Equal(0.9f, label.alpha, 3);
        Assert.Equal("level2", Application.loadedLevelName);

        // Loading the lobby through its own loader scene must end with the Lobby object present.
        Scenes.LoadAndWait(BPConstant.sceneLoadLobby, BPConstant.sceneLobby);
        Assert.NotNull(GameObject.Find("Lobby"));
    }

    [Fact]
    public void LevelStartPlacesTheBusAndTheGui()
    {
        // These fields are set to non-default values so that the asserts below show that starting
        // a level clears them.
        BPInput.isGameOver = true;
        BPInput.axisV = 1;
        BPDataShare.Instance.stageIndex = 0;
        BPDataShare.Instance.levelIndex = 0;
        Scenes.LoadAndWait(BPConstant.sceneLoadGame, "level1");

        Assert.False(BPInput.isGameOver);
        Assert.Equal(0, BPInput.axisV);
        // The start marker is gone once the bus has been placed.
        Assert.Null(GameObject.Find("StartPosition"));
        Assert.Equal(new Vector3(0, BPConstant.busPosY[0], 0), Bus.position);
        Assert.Equal("Bus01(Clone)", Bus.name);
        Assert.NotNull(GameObject.Find("GameTips(Clone)/Body"));
        Assert.Equal("1-1", Get<UILabel>("LevelName").text);
        Assert.Equal("guiAtlasSD", Get<UIAtlas>("Atlases/Gui").replacement.name);
        Assert.Equal("settingAtlasSD", Get<UIAtlas>("Atlases/Setting").replacement.name);
        Transform camera = Scenes.Find("MainCamera").transform;
        // The camera's height above the bus comes from cameraHeight, index 0 for the first bus.
        Assert.Equal(Bus.position.y + BPConstant.cameraHeight[0], camera.position.y, 3);
        Assert.True(camera.position.z < Bus.position.z);
        // The dot product divided by the distance is the cosine of the angle between the camera's
        // view and the direction to the bus; above 0.99 means within about 8 degrees.
        Assert.True(Vector3.Dot(camera.forward, Bus.position - camera.position) > 0.99f * (Bus.position - camera.position).magnitude);

        // A 1136-pixel-wide screen switches the atlases to their HD variants, while the default
        // width above gave SD.
        Screen.width = 1136;
        BPDataShare.Instance.levelIndex = 1;
        Scenes.LoadAndWait(BPConstant.sceneLoadGame, "level1");
        // The tips dialog appears on the first level only; level index 1 gets none and is named
        // "1-2".
        Assert.Null(GameObject.Find("GameTips(Clone)"));
        Assert.Equal("1-2", Get<UILabel>("LevelName").text);
        Assert.Equal("gui2AtlasHD", Get<UIAtlas>("Atlases/Gui2").replacement.name);
    }

    [Fact]
    public void DrivingControlsSetTheInput()
    {
        // StartLevel takes zero-based stage and level indices, so (0, 1) is level "1-2".
        StartLevel(0, 1);
        Scenes.Press("MotorButton", true);
        Assert.True(BPInput.isGameStarted);
        Assert.Equal(1, BPInput.axisV);
        // Holding the motor button starts the game, gives full throttle and swaps the button's
        // sprite to the brake picture.
        Assert.Equal("brake", Get<UISprite>("MotorButton").spriteName);

        // Clicking the gear button selects reverse, which also turns throttle to -1 while the
        // motor stays held.
        Scenes.Click("GearButton");
        Assert.Equal(-1, BPInput.axisZ);
        Assert.Equal(-1, BPInput.axisV);
        Assert.Equal("r", Get<UISprite>("GearButton").spriteName);
        // Gear drags follow their direction: a downward drag stays in reverse, and an upward one
        // selects forward and restores throttle to +1.
        Scenes.Drag("GearButton", new Vector2(0, -5));
        Assert.Equal(-1, BPInput.axisZ);
        Scenes.Drag("GearButton", new Vector2(0, 5));
        Assert.Equal(1, BPInput.axisZ);
        Assert.Equal(1, BPInput.axisV);
        Scenes.Press("MotorButton", false);
        Assert.Equal(0, BPInput.axisV);

        Scenes.Press("BrakeButton", true);
        Assert.True(BPInput.isBraked);
        Scenes.Press("BrakeButton", false);
        Assert.False(BPInput.isBraked);

        // Dragging right above the wheel's centre turns it clockwise, up to 540 degrees.
        Transform wheel = Scenes.Find("SteeringWheel").transform;
        Vector2 centre = Get<Camera>("UI Root (2D)/Camera").WorldToScreenPoint(wheel.position);
        Scenes.Press("SteeringWheel", true);
        // The last touch sits 100 pixels above the centre. Dragging by (100, -100) moves it to 100
        // pixels right of the centre, a quarter turn clockwise. The input reads this as -90 and
        // the wheel transform shows 270.
        UICamera.lastTouchPosition = new Vector2(centre.x, centre.y + 100);
        Scenes.Drag("SteeringWheel", new Vector2(100, -100));
        Assert.Equal(-90f, BPInput.wheelRotation, 2);
        Assert.Equal(270f, wheel.localEulerAngles.z, 2);
        // Further clockwise drags would pass -540, so the rotation holds at that limit.
        for (int i = 0; i < 8; i++) Scenes.Drag("SteeringWheel", new Vector2(100, -100));
        Assert.Equal(-540f, BPInput.wheelRotation);
        Scenes.Press("SteeringWheel", false);
        // After release, 30 frames of 0.1 s bring the wheel back to zero.
        Host.Run(30, 0.1f);
        Assert.Equal(0f, BPInput.wheelRotation);
    }

    [Fact]
    public void TheBusShowsSpeedLightsAndEnginePitch()
    {
        StartLevel(0, 1);
        CarControleScript car = Bus.GetComponent<CarControleScript>();
        Renderer brake = Bus.FindChild("BrakeLight").renderer, reverse = Bus.FindChild("ReverseLight").renderer;
        Scenes.Press("MotorButton", true);
        Bus.rigidbody.velocity = Bus.forward * 10f;
        Host.Run(2);
        // 10 m/s times 3.6 gives 36, and the engine pitch at this speed is 1.75.
        Assert.Equal(36f, car.currentSpeed);
        Assert.Equal(1.75f, Bus.audio.pitch);
        Assert.True(Bus.audio.isPlaying);
        Assert.Equal("lightNormal", brake.material.name);

        // The brake light uses its highlight material only while the brake is held.
        Scenes.Press("BrakeButton", true);
        Host.Step();
        Assert.Equal("lightHighlight", brake.material.name);
        Scenes.Press("BrakeButton", false);

        Scenes.Click("GearButton");
        Bus.rigidbody.velocity = Bus.forward * -2f;
        Host.Run(2);
        // -2 m/s times 3.6 is -7.2, read back as -7. In reverse only the reverse light is lit, and
        // the pitch falls to 1.
        Assert.Equal(-7f, car.currentSpeed);
        Assert.Equal("lightNormal", brake.material.name);
        Assert.Equal("lightHighlight", reverse.material.name);
        Assert.Equal(1f, Bus.audio.pitch);

        Scenes.Click("PauseButton");
        Assert.False(Bus.audio.isPlaying);
    }

    [Fact]
    public void CamerasSwitchOrbitAndFollow()
    {
        StartLevel(0, 1);
        string[] mirrors = { "MirrorTop", "MirrorLeft", "MirrorRight" };
        // Mirrors exist only in first-person view. The first switch creates them and replaces
        // MainCamera, and the second switch restores it.
        Assert.All(mirrors, m => Assert.Null(GameObject.Find(m)));
        Scenes.Click("CameraSwitch");
        Assert.Equal(CameraView.first, BPInput.cameraView);
        Assert.All(mirrors, m => Assert.NotNull(GameObject.Find(m)));
        Assert.NotNull(GameObject.Find("FirstPersonCamera/CameraFront"));
        Assert.Null(GameObject.Find("MainCamera"));
        Scenes.Click("CameraSwitch");
        Assert.Null(GameObject.Find("MirrorLeft"));
        Assert.Null(GameObject.Find("FirstPersonCamera/CameraFront"));
        Transform camera = Scenes.Find("MainCamera").transform;

        // A drag a quarter of the screen wide orbits the camera by 90 degrees, leaving it beside
        // the bus along -x.
        Scenes.Drag("DragHit", new Vector2(Screen.width / 4f, 0));
        Assert.Equal(90f, BPInput.cameraRotationDelta, 1);
        Vector3 offset = camera.position - Bus.position;
        Assert.True(offset.x < -1f && Mathf.Abs(offset.z) < 0.01f);
        // A full-height upward drag leaves the offset unchanged, while a short downward drag
        // raises the camera by more than 0.5.
        Scenes.Drag("DragHit", new Vector2(0, Screen.height));
        Assert.Equal(offset, camera.position - Bus.position);
        Scenes.Drag("DragHit", new Vector2(0, -30));
        Assert.True(camera.position.y - Bus.position.y > offset.y + 0.5f);

        offset = camera.position - Bus.position;
        Bus.rigidbody.velocity = new Vector3(0, 0, 6);
        // 15 default frames at 6 m/s move the bus 3 units, which matches frames of 1/30 s. The
        // offset is unchanged afterwards, so the camera follows without lag.
        Host.Run(15);
        Bus.rigidbody.velocity = Vector3.zero;
        Host.Step();
        Assert.Equal(3f, Bus.position.z, 3);
        Assert.Equal(offset, camera.position - Bus.position);

        // The parking arrow points from the camera towards the bay.
        Transform arrow = Scenes.Find("ParkingArrow").transform;
        Vector3 toBay = Scenes.Find("ParkPosition").transform.position - camera.position, view = camera.forward;
        // Both vectors are flattened onto the ground plane, so only the arrow's heading is
        // compared.
        toBay.y = view.y = 0;
        Assert.True((arrow.rotation * view.normalized - toBay.normalized).magnitude < 0.01f);
        Transform bouncing = Scenes.Find("ParkingArrowV").transform;
        float before = bouncing.position.y;
        // The vertical arrow bobs: its height changes over 10 frames but stays within 1.5..4.5.
        Host.Run(10);
        Assert.NotEqual(before, bouncing.position.y);
        Assert.InRange(bouncing.position.y, 1.5f, 4.5f);
    }

    [Fact]
    public void ParkingJudgeCountsDownDrainsStarsAndJudgesTheBay()
    {
        StartLevel(0, 0);
        // After 30 idle frames the clock still shows 01:00, because it does not run before the
        // motor is pressed.
        Host.Run(30);
        Assert.Equal("01:00", Get<UILabel>("TimeLabel").text);
        Scenes.Press("MotorButton", true);
        // After 25 one-second frames the label reads 00:34. By then the third star is half drained
        // and the second is still full.
        Host.Run(25, 1f);
        Assert.Equal("00:34", Get<UILabel>("TimeLabel").text);
        Assert.Equal(0.5f, Get<UISlider>("star3").value, 2);
        Assert.Equal(1f, Get<UISlider>("star2").value);

        // Stopping 4.5 units short of the bay at z 30 shows the progress bar at 48%, with no
        // "jinxing" object and no parking arrow yet.
        Scenes.DriveTo(new Vector3(0, 0, 30 - 4.5f));
        Assert.True(Scenes.Find("ProgressBar").activeSelf);
        Assert.Equal("48%", Get<UILabel>("ProgressLabel").text);
        Assert.Null(GameObject.Find("jinxing"));
        Assert.Null(GameObject.Find("ParkingArrow"));
        // Turning the bus to face the other way swaps the progress bar for the "jinxing" object.
        Bus.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step();
        Assert.NotNull(GameObject.Find("jinxing"));
        Assert.Null(GameObject.Find("ProgressBar"));
        Bus.rotation = Quaternion.identity;

        // Eight more seconds drain the third star, so arriving in the bay wins with two stars and
        // shows the pre-result.
        Host.Run(8, 1f);
        Scenes.DriveTo(new Vector3(0, 0, 30));
        Assert.True(BPInput.isGameOver);
        Assert.True(ResultScene.iswin);
        Assert.Equal(2, ResultScene.starnum);
        Assert.NotNull(GameObject.Find("PreResult(Clone)"));
    }

    [Fact]
    public void RunningOutOfTimeIsALoss()
    {
        StartLevel(0, 0);
        UISlider star = Get<UISlider>("star1");
        Scenes.Press("MotorButton", true);
        // 61 one-second frames pass the 60-second limit. The game is lost for time, the first star
        // empties, and the result opens directly without the pre-result.
        Host.Run(61, 1f);
        Assert.False(ResultScene.iswin);
        Assert.Equal(FaileReson.OutOfTime, ResultScene.reason);
        Assert.Equal(0f, star.value);
        Assert.Null(GameObject.Find("PreResult(Clone)"));
        Assert.Equal("Time is up", Get<UILabel>("GameResult(Clone)/ResultScene/CurrentTimeLabel").text);
    }

    [Fact]
    public void ACrashEndsTheGameFlashesTheWallAndSparks()
    {
        StartLevel(0, 1);
        Renderer wall = Scenes.Find("Wall").renderer;
        Material normal = wall.material;
        Scenes.Press("MotorButton", true);
        Bus.rigidbody.velocity = new Vector3(0, 0, -10);
        // The bus is sent backwards at 10 m/s into the wall behind it, and RunUntil fails if the
        // crash takes more than 100 frames.
        Scenes.RunUntil(() => BPInput.isGameOver, 100);
        Bus.rigidbody.velocity = Vector3.zero;
        // A crash spawns exactly one spark, which is gone again 90 frames later.
        Assert.Single(Host.Objects, g => g.name == "Spark(Clone)");
        Scenes.RunUntil(() => wall.material != normal, 20);
        Assert.Equal(Color.red, wall.material.color);
        // A hit object that is destroyed no longer flashes, and the others go on.
        GameObject box = new GameObject("Box");
        box.AddComponent<Renderer>();
        // The box joins the bus's highlight list and is then destroyed, so the flashing loop has
        // to cope with an entry that no longer exists.
        Bus.GetComponent<HighlightCollider>().AddColliderObject(box);
        Object.Destroy(box);
        Scenes.RunUntil(() => wall.material == normal, 20);
        Assert.NotNull(GameObject.Find("PreResult(Clone)"));
        Assert.Equal(FaileReson.Crashed, ResultScene.reason);
        Host.Run(90);
        Assert.DoesNotContain(Host.Objects, g => g.name == "Spark(Clone)");

        Scenes.Click("PreResult(Clone)/Body");
        Host.Step();
        // After the result opens, the wall holds its original material instance again.
        Assert.Same(normal, wall.material);
        Assert.Equal("Crashed", Get<UILabel>("GameResult(Clone)/ResultScene/CurrentTimeLabel").text);
        Assert.Equal("you lose", Get<UISprite>("GameResult(Clone)/ResultScene/ResultWinSprite").spriteName);
    }

    [Fact]
    public void TaxisComeFromThePoolDriveAndReturn()
    {
        StartLevel(0, 1);
        BornTexi born = Get<BornTexi>("Traffic");
        AutoDriver first = Scenes.Find("chuzuche(Clone)").GetComponent<AutoDriver>();
        // The first taxi spawns at x = 20, and within 30 frames it has driven more than 5 units
        // past z = -20.
        Assert.Equal(20f, first.transform.position.x, 3);
        Host.Run(30);
        Assert.True(first.transform.position.z > -20f + 5f);
        Host.Run(5 * 30);
        // After another 150 frames a second taxi is active.
        Assert.Equal(2, Host.Objects.Count(g => g.name == "chuzuche(Clone)" && g.activeSelf));

        // The first taxi is deactivated and later reactivated back near its start, and by then
        // three taxi instances exist in all.
        Scenes.RunUntil(() => !first.gameObject.activeSelf);
        Scenes.RunUntil(() => first.gameObject.activeSelf);
        Assert.True(first.transform.position.z < -15f);
        Assert.Equal(3, Host.Objects.Count(g => g.name == "chuzuche(Clone)"));
        // Raising the limit and calling Born directly brings the active count to three.
        born.maxCount = 3;
        born.Born();
        Assert.Equal(3, Host.Objects.Count(g => g.name == "chuzuche(Clone)" && g.activeSelf));
    }

    [Fact]
    public void BlockedTaxisWaitGiveWayAndStopOnTheBus()
    {
        StartLevel(0, 1);
        Host.Step();
        AutoDriver taxi = Scenes.Find("chuzuche(Clone)").GetComponent<AutoDriver>();
        BornTexi born = Get<BornTexi>("Traffic");

        // The bus stands in front of the taxi: it waits, and so does the spawner.
        Bus.position = new Vector3(taxi.transform.position.x, Bus.position.y, taxi.transform.position.z + 7.2f);
        Host.Run(3);
        Vector3 stopped = taxi.transform.position;
        Host.Run(30);
        Assert.Equal(stopped, taxi.transform.position);
        // The spawner counts the held-up taxi in pausedCount, and the count drops back to 0 once
        // the taxi moves on.
        Assert.Equal(1, born.pausedCount);
        Bus.position = new Vector3(0, Bus.position.y, 0);
        Host.Run(90);
        Assert.True(taxi.transform.position.z > stopped.z);
        Assert.Equal(0, born.pausedCount);

        // Two taxis nose to nose: the one of lower priority gives way.
        AutoDriver other = SHInstantiatePool.Instance.DequeueGameObject(BornTexi.reuseID, BPConstant.pathPrefabTexiAi).GetComponent<AutoDriver>();
        other.bornControl = born;
        other.hitTags = born.hitTags;
        other.priority = 2;
        other.startPosition = taxi.transform.position + new Vector3(0, 0, 5.5f);
        other.targetPosition = other.startPosition - new Vector3(0, 0, 40);
        other.transform.rotation = Quaternion.Euler(0, 180, 0);
        // Reset runs after the start and target are set and before the object is activated.
        other.Reset();
        other.gameObject.SetActive(true);
        Host.Run(90);
        Assert.False(taxi.gameObject.activeSelf);
        Assert.True(other.gameObject.activeSelf);

        // A taxi that hits the bus stops.
        Bus.position = other.transform.position + new Vector3(0, 0, -3.5f);
        Host.Step();
        Assert.False(other.enabled);
    }

    [Fact]
    public void GatesSwing()
    {
        StartLevel(0, 1);
        Transform pole = Scenes.Find("Gate/Pole").transform;
        // lowestAfter only tracks angles after the pole first rises past 99 degrees, so it
        // measures how far the pole falls back.
        float highest = 0, lowestAfter = 360;
        for (int i = 0; i < 50; i++)
        {
            Host.Step(0.5f);
            highest = System.Math.Max(highest, pole.localEulerAngles.z);
            if (highest > 99f) lowestAfter = System.Math.Min(lowestAfter, pole.localEulerAngles.z);
        }
        // Over 25 seconds of 0.5 s frames, the pole tops out between 99 and 106 degrees and then
        // drops to between 4 and 11.
        Assert.InRange(highest, 99f, 106f);
        Assert.InRange(lowestAfter, 4f, 11f);

        // Gates whose angles pass 0 degrees stop there and turn back.
        Host.Load("GateCw: zhamen(zhuang=Pole)\n  Pole: Transform\nGateCcw: zhamen(zhuang=Pole; isClockwise=false)\n  Pole: Transform(localRotation=0,0,10)");
        Transform cw = Scenes.Find("GateCw/Pole").transform, ccw = Scenes.Find("GateCcw/Pole").transform;
        for (int i = 0; i < 50; i++)
        {
            Host.Step(0.5f);
            // The clockwise pole stays between -6 and 96 degrees, and the counter-clockwise one,
            // starting at 10, stays between -86 and 16.
            Assert.True(cw.localEulerAngles.z < 96f || cw.localEulerAngles.z > 354f);
            Assert.True(ccw.localEulerAngles.z < 16f || ccw.localEulerAngles.z > 274f);
        }
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        StartLevel(0, 1);
        Scenes.Press("MotorButton", true);
        Scenes.Click("PauseButton");
        Assert.True(BPInput.isGamePaused);
        string time = Get<UILabel>("TimeLabel").text;
        // Five paused seconds leave the time label unchanged.
        Host.Run(5, 1f);
        Assert.Equal(time, Get<UILabel>("TimeLabel").text);
        Scenes.Click("Pause(Clone)/Body/ResumeButton");
        Host.Step();
        Assert.False(BPInput.isGamePaused);
        Assert.Null(GameObject.Find("Pause(Clone)"));

        Scenes.Click("PauseButton");
        Scenes.Click("Pause(Clone)/Body/RestartButton");
        // Restart and Home both pass through a loading scene before reaching the level or the
        // lobby.
        Assert.Equal(BPConstant.sceneLoadGame, Application.loadedLevelName);
        Scenes.RunUntil(() => Application.loadedLevelName == "level1");
        Host.Step();
        Assert.False(BPInput.isGamePaused);

        Scenes.Click("PauseButton");
        Scenes.Click("Pause(Clone)/Body/HomeButton");
        Assert.Equal(BPConstant.sceneLoadLobby, Application.loadedLevelName);
        Scenes.RunUntil(() => Application.loadedLevelName == BPConstant.sceneLobby);
        Host.Step();
        // Returning home does not reopen the level dialog in the lobby.
        Assert.Null(GameObject.Find("LevelDialog(Clone)"));
    }

    [Fact]
    public void ChangingTheBusInAGameSwapsItInPlace()
    {
        StartLevel(0, 1);
        Transform old = Bus;
        // Opening the bus shop pauses the game, and closing it resumes play with the same bus.
        Scenes.Click("CarChange");
        Assert.True(BPInput.isGamePaused);
        Scenes.Click("BusShop(Clone)/Body/CloseButton");
        Host.Step();
        Assert.False(BPInput.isGamePaused);
        Assert.Same(old, Bus);

        Scenes.Press("MotorButton", true);
        Scenes.DriveTo(new Vector3(3, 0, 5));
        Scenes.Click("CarChange");
        // Choosing bus 4 before Play replaces the bus, and Bus04 is checked against index 3 of
        // busPosY and cameraHeight.
        BPDataShare.Instance.rcvLogin.game.busID = 4;
        Scenes.Click("BusShop(Clone)/Body/PlayButton");
        Host.Step();
        Assert.False(BPInput.isGameOver);
        Assert.Equal("Bus04(Clone)", Bus.name);
        // Unity's == reports a destroyed object as null, so this checks that the old bus was
        // destroyed.
        Assert.True(old == null);
        // The new bus keeps the old x and z and is lifted by jumpHeight above its resting height.
        Assert.Equal(new Vector3(3, BPConstant.busPosY[3] + BPConstant.jumpHeight, 5), Bus.position);
        Assert.Equal(BPConstant.cameraHeight[3], CarCameraScript.current.height);
        // The camera takes the new bus's height and has moved to it by the next frame.
        Assert.Equal(Bus.position.y + BPConstant.cameraHeight[3], CarCameraScript.current.cachedTransform.position.y, 2);
    }
}
