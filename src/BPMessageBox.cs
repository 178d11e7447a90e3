/*
 * Builds a message box from a prefab, fills in the title and content, keeps only the buttons
 * selected by a bit mask, and puts the box at the front of the dialog queue. Every kept button
 * gets the same callback, which receives the button type.
 */
using UnityEngine;

public delegate void messageBoxDelegate(BPButton button);

public class BPMessageBox 
{
	/// <summary>
	/// Bits are close 1, no 2 and yes 4; the combined masks are their ORs, so 5 is yes plus close.
	/// </summary>
	public const int maskNO = 2;
	public const int maskYES = 4;
	public const int maskCLOSE = 1;
	public const int maskYES_CLOSE = 5;
	public const int maskYES_NO = 6;
	public const int maskALL = 7;

	public static void ShowMessageBox(string title, string content, string yes, string no = null, messageBoxDelegate callback = null, int mask = maskYES_CLOSE)
	{
		GameObject popBox = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox"));
		Transform msgDlgTransform = popBox.transform.FindChild("BgDlg");

		BPButtonClose noButton = msgDlgTransform.FindChild("NoButton").GetComponent<BPButtonClose>();
		BPButtonClose yesButton = msgDlgTransform.FindChild("YesButton").GetComponent<BPButtonClose>();
		BPButtonClose closeButton = msgDlgTransform.FindChild("CloseButton").GetComponent<BPButtonClose>();

		UILabel titleLabel = msgDlgTransform.FindChild("TitleLabel").GetComponent<UILabel>();
		UILabel contentLabel = msgDlgTransform.FindChild("ContentLabel").GetComponent<UILabel>();

		UILabel noLabel = noButton.transform.FindChild("NoLabel").GetComponent<UILabel>();
		UILabel yesLabel = yesButton.transform.FindChild("YesLabel").GetComponent<UILabel>();

		titleLabel.text = title;
		contentLabel.text = content;

		if (MaskTest(mask, maskCLOSE))
		{
			closeButton.callback = callback;
		}
		else
		{
			Object.Destroy(closeButton.gameObject);
		}

		// A yes button without a no button is moved, together with its label, to fixed x
		// positions; the default mask 5 takes this path.
		if (MaskTest(mask, maskYES) && 
			!MaskTest(mask, maskNO))
		{
			Vector3 pos = yesButton.transform.localPosition;
			pos.x = 4.2f;
			yesButton.transform.localPosition = pos;

			pos = yesLabel.transform.localPosition;
			pos.x = 3.0f;
			yesLabel.transform.localPosition = pos;
		}

		if (MaskTest(mask, maskYES))
		{
			yesButton.callback = callback;

			yesLabel.text = yes;
		}
		else
		{
			// Unselected buttons are destroyed rather than hidden.
			Object.Destroy(yesLabel.gameObject);
			Object.Destroy(yesButton.gameObject);
		}

		if (MaskTest(mask, maskNO))
		{
			noButton.callback = callback;

			noLabel.text = no;
		}
		else
		{
			Object.Destroy(noLabel.gameObject);
			Object.Destroy(noButton.gameObject);
		}

		SHDialogQueue.Instance.InsertDialogToFront(popBox, SHDialogParam.MessageParam("BgDlg"));
	}

	static bool MaskTest(int mask, int test)
	{
		// True when any bit of test is set in mask.
		return ((mask & test) != 0);
	}
}
