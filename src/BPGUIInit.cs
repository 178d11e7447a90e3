/*
 * Points the shared GUI atlas references at the HD or SD atlases in Resources, shows the current
 * stage and level, and hides the GUI once the game is over.
 */
using UnityEngine;

public class BPGUIInit : MonoBehaviour {
	public GameObject[] guiPrefabs;
	public UIAtlas guiAtlasRef;
	public UIAtlas gui2AtlasRef;
	public UIAtlas settingAtlasRef;
	
	public UILabel	levelNameLabel;
	
	void Awake()
	{
		// Runs in Awake so the replacements are set before this object's Start.
		LoadAtlas();
	}

	void Start () {
		int stageIndex 	= BPDataShare.Instance.stageIndex;
		int levelIndex 	= BPDataShare.Instance.levelIndex;
		
		// Indices are zero-based, so stage 0, level 2 shows as "1-3".
		levelNameLabel.text = string.Format("{0}-{1}",stageIndex+1,levelIndex+1);
	}

	void LoadAtlas()
	{
		bool isHd = BPUtility.isHdSupported();
		string resLevel = isHd ? "HD" : "SD";
		string resPath = isHd ? "AltasHD/" : "AltasSD/";
		// For example, on HD this loads AltasHD/GUI/guiAtlasHD.
		guiAtlasRef.replacement = Resources.Load (resPath + "GUI/guiAtlas"+resLevel, typeof(UIAtlas)) as UIAtlas;
		gui2AtlasRef.replacement = Resources.Load (resPath + "GUI/gui2Atlas"+resLevel, typeof(UIAtlas)) as UIAtlas;
		settingAtlasRef.replacement = Resources.Load (resPath + "UI/settingAtlas"+resLevel, typeof(UIAtlas)) as UIAtlas;
	}

	void LateUpdate()
	{
		if(BPInput.isGameOver){
			gameObject.SetActive(false);
		}
	}
}
