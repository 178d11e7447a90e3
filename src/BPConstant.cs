/*
 * Collects game-wide constants: IDs and counts, the design resolution, and format strings for
 * asset, scene, level and event names. It also holds scene names, tags, resource and scene paths,
 * purchase and PlayerPrefs keys, and tuning tables for each bus and each level. Tables per bus
 * have nine entries, the same as countBus. Tables per level have four rows, the same as
 * countStage, and ten columns, the same as each entry of countLevel. Adding a bus or a level means
 * lengthening every matching table so these counts still agree.
 */
using UnityEngine;

public class BPConstant
{
    public const int        invalidateID            = 0;
    public const uint       defaultBusID            = 1;

    public const int        countBus                = 9;
    public const int        countStage              = 4;
    public const int        levelsPerStage          = 5;
    public const int        bussesPerStage          = 4;

    public const float      designWidth             = 960.0f;
    public const float      designHeight            = 640.0f;

    //format
    public const string     busFormat               = "Bus{0:D2}";         //传入busID
    public const string     sceneFormat             = "level{0}";          //传入stageID
    public const string     levelFormat             = "dynamic{0}_{1:D2}"; //传入stageID和levelID

    //scene name
    public const string     sceneLobby              = "lobby";
    public const string     sceneLoadLobby          = "loadLobby";
    public const string     sceneLoadGame           = "loadGame";

    //temporary tracking for eventLog
    public const string     eventLevelEnd           = "level-{0}-{1:D2}";    //stageID ,levelID
    public const string     eventLevelEndState      = "state";
    public const string     eventLevelEndFailed     = "Level failed";
    public const string     eventLevelEndComplete   = "Level complete";
    public const string     eventLevelEndFailedReason       = "reason";
    public const string     eventLevelEndFailedReasonTimeout= "time out";
    public const string     eventLevelEndFailedReasonCrashed= "crashed";
    public const string     eventLevelEndScore      = "Level star";
    public const string     eventLevelEndDuration   = "Level duration";

    //tag
    public const string     tagBus                  = "Bus";
    public const string     tagAiTexi               = "AiTexi";
    public const string     tagGround               = "Ground";

    //path
    public const string     pathBus                 = "Bus/";
    public const string     pathAtlasSD             = "AltasSD/";
    public const string     pathAtlasHD             = "AltasHD/";
    public const string     pathLevelData           = "LevelData/";
    public const string     pathNguiCamera          = "/UI Root (2D)/Camera";
    public const string     pathNguiAnchor          = "/UI Root (2D)/Camera/Anchor";
    public const string     pathNguiPanel           = "/UI Root (2D)/Camera/Anchor/Panel";
    public const string     pathFirstCamera         = "FirstPersonCamera";
    public const string     pathFirstCameraLeft     = "FirstPersonCamera/CameraLeft";
    public const string     pathFirstCameraRight    = "FirstPersonCamera/CameraRight";
    public const string     pathFirstCameraBack     = "FirstPersonCamera/CameraBack";
    public const string     pathFirstCameraFront    = "FirstPersonCamera/CameraFront";
	public const string		pathPrefabTexiAi		= "AI/chuzuche";

    //IAP configs
	public const string		kIapBus					= "bus.uall";
	public const string     kNoAD                   = "kNoAD";
    public const string     kUnlockBus              = "kUnlockBus";

    //PlayerPrefs keys
    public const string     kSoundOn                = "kSoundOn";
    public const string     kMusicOn                = "kMusicOn";
    public const string     kChartboostTime         = "kChartboostTime2";
    public const string     kChartboostCount        = "kChartboostCount";
    public const string     kChartboostTimeLobby    = "kChartboostTimeLobby";
    public const string     kChartboostCountLobby   = "kChartboostCountLobby";
    /// <summary>
    /// BLSendLogin uses this same key text as a literal, so the two must change together.
    /// </summary>
    public const string     kDeviceMac              = "kDeviceMac";
    public const string     kOperateSensitivity     = "kOperateSensitivity";

    public const float      countDownTime           = 10.0f;
	/// <summary>
	/// Ten levels for each of the four stages.
	/// </summary>
	public static readonly int[] countLevel = {
		10, 10, 10, 10,
	};

    /// <summary>
    /// One entry per bus, nine in all, the same length as the camera and size tables below.
    /// </summary>
    public static readonly int[] unlockedStars = {
        0, -1, -1, -1, -1, -1, 12, 26, 42
    };

    public static readonly string[] stageName = {
		"FACTORY", "CITY", "SUBURB", "PARKING LOT",
	};

    public static readonly float jumpHeight = 0.5f;

	/// <summary>
	/// Index i in cameraHeight, cameraDistance, busPosY, carWidth and carLength refers to the same
	/// bus. Entries 0 and 6 to 8 share the larger camera values 6 and 10, and entries 0 and 6 have
	/// the same width and length.
	/// </summary>
	public static readonly float[] cameraHeight = {
		6.0f, 4.0f, 3.0f, 3.0f, 3.0f, 3.0f, 6.0f, 6.0f, 6.0f
	};

	public static readonly float[] cameraDistance = {
		10.0f, 7.0f, 5.0f, 5.0f, 5.0f, 5.0f, 10.0f, 10.0f, 10.0f
	};
	
	public static readonly float[] busPosY = {
		1.391915f, 1.07971f, 1.157598f, 0.5798821f, 0.5850309f,
        0.5523589f, 1.50812f, 1.489789f, 1.434506f
	};
	
	public static readonly float[] carWidth = {
		2.246f, 2.441f, 2.046f, 1.658f, 1.694f,
        2.004f, 2.246f, 2.359f, 2.336f
	};
	
	public static readonly float[] carLength = {
		7.947f, 5.814f, 4.476f, 3.798f, 3.814f,
        4.608f, 7.947f, 7.078f,	7.064f
	};
	
	/// <summary>
	/// gameTime, twoStar and threeStar are each four rows of ten. In every cell the threeStar value
	/// is below the twoStar value, which is below the gameTime value; for row 0, column 0 these are
	/// 30, 40 and 60.
	/// </summary>
	public static readonly float[,] gameTime = {
		{60.0f, 90.0f, 100.0f, 120.0f, 120.0f, 140.0f, 140.0f, 150.0f,
            150.0f, 150.0f},
		{100.0f, 120.0f, 120.0f, 120.0f, 150.0f, 150.0f, 150.0f, 160.0f,
            180.0f, 160.0f},
		{ 90.0f, 120.0f, 140.0f, 120.0f, 150.0f, 120.0f, 120.0f, 120.0f,
            120.0f, 120.0f},
		{ 60.0f,  80.0f, 140.0f,  90.0f,  80.0f, 80.0f, 100.0f,	100.0f,
            100.0f, 150.0f}
	};
	
	public static readonly float[,] twoStar = {
		{40.0f, 50.0f, 70.0f, 70.0f, 70.0f, 100.0f, 100.0f, 100.0f, 100.0f,
            100.0f},
		{70.0f, 80.0f, 90.0f, 80.0f, 90.0f,  90.0f, 110.0f,  90.0f, 120.0f,
            120.0f},
		{55.0f, 75.0f, 95.0f, 75.0f, 95.0f,  85.0f,  90.0f,  80.0f,  85.0f,
             80.0f},
		{40.0f, 45.0f, 100.0f, 70.0f, 50.0f, 60.0f, 75.0f, 60.0f, 65.0f, 110.0f}
	};
	
	public static readonly float[,] threeStar = {
		{30.0f, 40.0f, 50.0f, 60.0f, 60.0f, 80.0f, 80.0f, 80.0f, 80.0f, 80.0f},
		{60.0f, 60.0f, 70.0f, 60.0f, 65.0f, 75.0f, 90.0f, 70.0f, 100.0f,
            100.0f},
		{40.0f, 60.0f, 80.0f, 60.0f, 80.0f, 75.0f, 80.0f, 70.0f, 75.0f, 70.0f},
		{30.0f, 35.0f, 90.0f, 60.0f, 40.0f, 50.0f, 65.0f,	 50.0f, 55.0f, 100.0f}
	};
}
