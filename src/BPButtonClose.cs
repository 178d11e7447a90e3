/*
 * Dialog button that reports its own button type to an optional callback, then removes its panel's
 * dialog from the queue.
 */
using UnityEngine;

public enum BPButton
{
	Close,
	Yes,
	No,
}

public class BPButtonClose : MonoBehaviour 
{
	public BPButton buttonType = BPButton.Close;
	[HideInInspector]
	public messageBoxDelegate callback;
	public UIPanel panel;

	void Start()
	{
		if (panel == null)
		{
			// Without an assigned panel, the nearest parent UIPanel is the dialog to close.
			panel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
	}

	void OnClick() 
	{
		if(callback != null)
		{
			callback(buttonType);
		}
		SHDialogQueue.Instance.RemoveDialog(panel.gameObject);
	}
}
