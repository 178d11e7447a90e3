/*
 * Stores per-level stars, best times and unlocks in PlayerPrefs, under keys built from a name, the
 * stage and the level, both counted from 0. Stage unlocks and star totals are derived from these
 * keys. Each setter saves at once. The dialog helpers instantiate a Resources prefab and put it in
 * front through SHDialogQueue, which hides the body of the dialog that was in front.
 */
using UnityEngine;

/// <summary>
/// Progress kept in PlayerPrefs, and the pop-up dialogs, each put in front through SHDialogQueue.
/// </summary>
public class BPUtility
{
	static string LevelKey(string name, int stage, int level)
	{
		// For example, stars of stage 1, level 4 go under kLevelStar_1_4.
		return string.Format("{0}_{1}_{2}", name, stage, level);
	}

	public static int getLevelStar(int stage, int level)
	{
		// A level never played reads as 0 stars.
		return PlayerPrefs.GetInt(LevelKey("kLevelStar", stage, level), 0);
	}

	public static void setLevelStar(int stage, int level, int star)
	{
		PlayerPrefs.SetInt(LevelKey("kLevelStar", stage, level), star);
		PlayerPrefs.Save();
	}

	public static float getBestTime(int stage, int level)
	{
		// 0 means no best time has been saved.
		return PlayerPrefs.GetFloat(LevelKey("kBestTime", stage, level), 0f);
	}

	public static void setBestTime(int stage, int level, float time)
	{
		PlayerPrefs.SetFloat(LevelKey("kBestTime", stage, level), time);
		PlayerPrefs.Save();
	}

	public static void unlockLevel(int stage, int level)
	{
		PlayerPrefs.SetInt(LevelKey("kLevelUnlocked", stage, level), 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The first level of an unlocked stage is always open.
	/// </summary>
	public static bool isLevelUnlocked(int stage, int level)
	{
		// This recursion ends: isSceneUnlocked for stage s only asks about stage s - 1, and stage
		// 0 answers true at once.
		return 1 == PlayerPrefs.GetInt(LevelKey("kLevelUnlocked", stage, level), 0) ||
			(0 == level && isSceneUnlocked(stage));
	}

	/// <summary>
	/// A stage opens once the middle level of the stage before it is unlocked.
	/// </summary>
	public static bool isSceneUnlocked(int stage)
	{
		// The middle level comes from integer division. For a stage of 15 levels, 15 / 2 is 7, the
		// eighth level; for a single level it is level 0, which in turn depends on the stage
		// before.
		return 0 == stage || isLevelUnlocked(stage - 1, BPConstant.countLevel[stage - 1] / 2);
	}

	public static int countSceneStars(int stage)
	{
		int stars = 0;
		// Unplayed levels add 0.
		for (int level = 0; level < BPConstant.countLevel[stage]; level++)
		{
			stars += getLevelStar(stage, level);
		}
		return stars;
	}

	public static int countAllStars()
	{
		int stars = 0;
		for (int stage = 0; stage < BPConstant.countStage; stage++)
		{
			stars += countSceneStars(stage);
		}
		return stars;
	}

	public static bool isHdSupported()
	{
		// Only a screen strictly wider than the design width counts; an equal width does not.
		return Screen.width > BPConstant.designWidth;
	}

	static GameObject PopDialog(string path, string bodyPath)
	{
		// Each call makes a new copy. bodyPath names the child that the queue hides while another
		// dialog is in front and shows again when this one returns to the front.
		GameObject dialog = (GameObject)Object.Instantiate(Resources.Load(path));
		SHDialogQueue.Instance.InsertDialogToFront(dialog, SHDialogParam.DefaultParam(bodyPath));
		return dialog;
	}

	public static void PopDialogLevel(int stage, int levelIndex)
	{
		BPDataShare.Instance.stageIndex = stage;
		GameObject dialog = PopDialog("UI/LevelDialog", "Body");
		// The page is found by integer division. With levelsPerStage of 10, levelIndex 13 opens
		// page 1.
		BPPageIndex pageIndex = dialog.transform.FindChild("Body/PageIndex").GetComponent<BPPageIndex>();
		pageIndex.GotoPage(levelIndex / BPConstant.levelsPerStage);
	}

	public static void PopBusShopDialog(messageBoxDelegate callback)
	{
		GameObject dialog = PopDialog("UI/BusShop", "Body");
		// Without a callback, as from the level dialog, the play button starts the chosen level.
		if (null == callback)
		{
			callback = new messageBoxDelegate(LoadGameOnPlay);
		}
		// Both buttons get the same callback, which receives a BPButton value. LoadGameOnPlay
		// loads the game only for Yes.
		dialog.transform.FindChild("Body/PlayButton").GetComponent<BPButtonClose>().callback = callback;
		dialog.transform.FindChild("Body/CloseButton").GetComponent<BPButtonClose>().callback = callback;
	}

	static void LoadGameOnPlay(BPButton button)
	{
		if (BPButton.Yes == button)
		{
			Application.LoadLevelAsync(BPConstant.sceneLoadGame);
		}
	}

	public static void PopGameTips()
	{
		PopDialog("UI/GameTips", "Body");
	}

	public static void PopGamePauseDialog()
	{
		PopDialog("UI/Pause", "Body");
	}

	public static void PopGamePreResultDialog()
	{
		PopDialog("UI/PreResult", "Body");
	}

	public static void PopGameResultDialog()
	{
		// This dialog's body is its ResultScene child, not Body.
		PopDialog("UI/GameResult", "ResultScene");
	}

	public static void PopGameNextDialog()
	{
		PopDialog("UI/GameNext", "Body");
	}
}
