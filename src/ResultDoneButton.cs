/*
 * A click opens the bus shop, and closing the shop opens the next-game dialog.
 */
using UnityEngine;

public class ResultDoneButton : MonoBehaviour {

	void OnClick()
	{
		BPUtility.PopBusShopDialog(this.messageBoxClosed);
	}
	
	private void messageBoxClosed(BPButton button)
	{
		BPUtility.PopGameNextDialog();
	}
}
