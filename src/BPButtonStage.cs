/*
 * Stage button that shows either a lock or star progress, depending on whether the stage is
 * unlocked, and shows the stage's localized name. On click it either opens the stage's level
 * dialog at level 0 or shows a tip message box.
 */
using UnityEngine;

public class BPButtonStage : MonoBehaviour {

	public int stageIndex;

	public UILabel titleLabel;
	public UILabel starLabel;

	// Use this for initialization
	void Start () 
	{
		Transform lockTransform = transform.FindChild("lock");

		bool isUnlocked = BPUtility.isSceneUnlocked(stageIndex);

		if(isUnlocked)
		{							
			int starCount = BPUtility.countSceneStars(stageIndex);

			if(null!=lockTransform)
			{
				Destroy(lockTransform.gameObject);
			}

			starLabel.text = string.Format("{0}/30",starCount);
		}
		else
		{			
			// Locked stages lose the whole object that contains the star label, not just the text.
			Destroy(starLabel.transform.parent.gameObject);
		}			

		titleLabel.text = Localization.instance.Get(BPConstant.stageName[stageIndex]);
	}

	void OnClick() 
	{
		bool isUnlocked = BPUtility.isSceneUnlocked(stageIndex);
		if(isUnlocked)
		{			

			BPDataShare.Instance.stageIndex = stageIndex;
			BPUtility.PopDialogLevel(stageIndex,0);
		}
		else
		{
			//show messagebox
			BPMessageBox.ShowMessageBox(Localization.instance.Get("Tips"),Localization.instance.Get("Please complete the first five levels in last scene!"),Localization.instance.Get("OK"),null,null,5);
		}
	}
}
