/*
 * A click pauses the game and opens the bus shop. When the dialog closes, the game unpauses, and
 * if the bus id in the login data has changed, the current bus is replaced by the new one's
 * prefab.
 */
using UnityEngine;

public class CarChange : MonoBehaviour {

	private uint busID;

	/// <summary>
	/// 切换车辆
	/// </summary>
	public static void ChangeCar(uint busID){
		// Bus ids are one-based, so id 1 uses index 0 of the BPConstant tables.
		int idx = (int)busID - 1;

		Vector3 pos = CarControleScript.cachedBus.position;
		// The new bus keeps the old rotation and x/z position, raised to ground plus its own
		// offset plus jumpHeight.
		pos.y = BPDataShare.Instance.groundY + BPConstant.busPosY[idx] + BPConstant.jumpHeight;
		Quaternion quat = CarControleScript.cachedBus.rotation; 

		Destroy (CarControleScript.cachedBus.gameObject);

		// Id 3 loads the prefab Bus/Bus03.
		string name = string.Format("Bus{0:D2}", busID);
		Instantiate(Resources.Load("Bus/"+name),pos,quat);

		CarCameraScript.current.UpdateCameraPosition(BPConstant.cameraHeight[idx],BPConstant.cameraDistance[idx],true);
	}

	private void messageBoxClosed(BPButton button)
	{
		BPInput.isGamePaused = false;
		if(busID != BPDataShare.Instance.rcvLogin.game.busID)
		{
			ChangeCar(BPDataShare.Instance.rcvLogin.game.busID);
		}
	}

	void OnClick()
	{
		BPInput.isGamePaused = true;
		// Saved so messageBoxClosed can tell whether a different bus was chosen.
		busID = BPDataShare.Instance.rcvLogin.game.busID;
		BPUtility.PopBusShopDialog(this.messageBoxClosed);
	}
}
