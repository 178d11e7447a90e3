/*
 * Sets up one level tile from saved progress. Locked tiles hide their number, stars and button and
 * show the lock; unlocked tiles show a one-based number and fill stars up to the earned count.
 * InitLevel runs from Start and also hands the level index to the tile's level button.
 */
using UnityEngine;

public class BPLevelInit : MonoBehaviour 
{
	public int levelIndex;

	public void InitLevel()
	{
		int stageIndex = BPDataShare.Instance.stageIndex;
		int star = BPUtility.getLevelStar(stageIndex,levelIndex);
		bool isUnlocked = BPUtility.isLevelUnlocked(stageIndex,levelIndex);

		UILabel label = transform.FindChild("Label").GetComponent<UILabel>();
		
		UISprite star1 = transform.FindChild("star1").GetComponent<UISprite>();
		UISprite star2 = transform.FindChild("star2").GetComponent<UISprite>();
		UISprite star3 = transform.FindChild("star3").GetComponent<UISprite>();
		
		Transform buttonTran = transform.FindChild("Image Button");

		UIImageButton button = buttonTran.GetComponent<UIImageButton>();
		BPButtonLevel buttonLevel = buttonTran.GetComponent<BPButtonLevel>();
		buttonLevel.levelIndex = levelIndex;

		label.enabled = isUnlocked;
		star1.enabled = isUnlocked;
		star2.enabled = isUnlocked;
		star3.enabled = isUnlocked;

		button.isEnabled = isUnlocked;

		Transform lockTransform = transform.FindChild("lock");
		if(null!= lockTransform)
		{
			lockTransform.gameObject.SetActive(!isUnlocked);
		}

		if (isUnlocked)
		{			
			label.text = (levelIndex+1).ToString();

			// Stars fill in order: with star 2, the first two sprites become "star_2" and the
			// third keeps its prefab sprite.
			if (star > 0)
			{
				star1.spriteName = "star_2";
				if (star > 1)
					star2.spriteName = "star_2";
				if (star > 2)
					star3.spriteName = "star_2";					
			}						
		}
		//otherwise hide it	
	}

	// Use this for initialization
	void Start () 
	{
		InitLevel();
	}
}
