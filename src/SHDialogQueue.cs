using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names the body of a dialog, a child path, which the queue shows and hides.
/// </summary>
public class SHDialogParam
{
	public string bodyPath;

	public static SHDialogParam MessageParam(string bodyPath)
	{
		return DefaultParam(bodyPath);
	}

	public static SHDialogParam DefaultParam(string bodyPath)
	{
		SHDialogParam param = new SHDialogParam();
		param.bodyPath = bodyPath;
		return param;
	}
}

/// <summary>
/// Open dialogs, front first; only the front one's body is shown.
/// </summary>
public class SHDialogQueue
{
	private class Entry
	{
		public GameObject dialog;
		public SHDialogParam param;
	}

	private static SHDialogQueue instance = null;
	private List<Entry> dialogs = new List<Entry>();

	public static SHDialogQueue Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new SHDialogQueue();
			}
			return instance;
		}
	}

	public void InsertDialogToFront(GameObject dialog, SHDialogParam param)
	{
		RemoveUnloaded();
		if (dialogs.Count > 0)
		{
			ShowBody(dialogs[0], false);
		}
		Entry entry = new Entry();
		entry.dialog = dialog;
		entry.param = param;
		dialogs.Insert(0, entry);
	}

	public void RemoveDialog(GameObject dialog)
	{
		dialogs.RemoveAll(e => e.dialog == dialog);
		Object.Destroy(dialog);
		RemoveUnloaded();
		if (dialogs.Count > 0)
		{
			ShowBody(dialogs[0], true);
		}
	}

	// Dialogs destroyed by a scene load leave the queue.
	void RemoveUnloaded()
	{
		dialogs.RemoveAll(e => e.dialog == null);
	}

	void ShowBody(Entry entry, bool show)
	{
		entry.dialog.transform.FindChild(entry.param.bodyPath).gameObject.SetActive(show);
	}
}
