/*
 * Level button that removes its lock sprite once the level is unlocked. When clicked on an
 * unlocked level, it records the chosen level in shared data and opens the bus shop dialog.
 */
using UnityEngine;

public class BPButtonLevel : MonoBehaviour 
{
	[HideInInspector]
	public int levelIndex;
	
	public UISprite lockSprite;
	
	// Use this for initialization
	void Start () 
	{
		int stage = BPDataShare.Instance.stageIndex;
		if(null!=lockSprite &&
			BPUtility.isLevelUnlocked(stage,levelIndex) )
		{
			Destroy(lockSprite.gameObject);
		}
	}

	void OnClick() 
	{
		int stage = BPDataShare.Instance.stageIndex;
		if (BPUtility.isLevelUnlocked(stage,levelIndex))
		{
			BPDataShare.Instance.levelIndex = levelIndex;
			BPUtility.PopBusShopDialog(null);
		}
	}
}
