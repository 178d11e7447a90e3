/*
 * Builds the level on Awake. It resets input, loads the level prefab for the current stage and
 * level, and spawns the chosen bus at the StartPosition marker, raised to ground height plus a
 * per-bus offset. It then removes the marker. Start shows tips only on the first level of the
 * first stage.
 */
using UnityEngine;

public class InitGame : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		BPInput.Reset();
		
		int stage = BPDataShare.Instance.stageIndex;
		int level = BPDataShare.Instance.levelIndex;
		
		// The indices are 0-based, so stage 0, level 2 gives "dynamic1_03".
		string dynamicLevel = string.Format("dynamic{0}_{1:D2}", stage+1, level+1);
		Object.Instantiate(Resources.Load("LevelData/"+dynamicLevel));
		
		// init bus
		GameObject startPosObj = GameObject.Find("StartPosition");
		Transform startPos = startPosObj.transform;
		StartPositionInit posInit = startPos.GetComponent<StartPositionInit>();
		// Without a StartPositionInit the ground height is 0; the camera also measures its height
		// from this value.
		BPDataShare.Instance.groundY = null == posInit? 0 : posInit.groundY;
		
		uint busID = BPDataShare.Instance.rcvLogin.game.busID;
		string busName = string.Format("Bus{0:D2}", busID);
		Vector3 startPosition = startPos.position;
		startPosition.y = BPDataShare.Instance.groundY + BPConstant.busPosY[busID-1];
		Object.Instantiate(Resources.Load("Bus/"+busName), startPosition, startPos.rotation);
		
		Destroy(startPosObj);
	}
	
	void Start()
	{
		int stage = BPDataShare.Instance.stageIndex;
		int level = BPDataShare.Instance.levelIndex;
		if (0 == stage && 0 == level)
		{
			BPUtility.PopGameTips();
		}
	}
}
