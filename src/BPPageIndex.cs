/*
 * Keeps a row of page dots in step with a paged drag panel. The current page, measured from the
 * first page's clip, gets the white icon and every other page gets the gray one. A swipe sound
 * plays whenever any icon changes. GotoPage calls made before Start are stored and applied once
 * Start has recorded the first clip.
 */
using UnityEngine;

public class BPPageIndex : MonoBehaviour 
{
	public UISprite[] pages;
	public string grayIcon;
	public string whiteIcon;

	public UIDraggablePanel dragScript;
	public UICenterOnChild centerScript;
	private int initedPageIndex =0;

	private Vector4 firstPageClip;

	[Range(0f, 1f)]
	public float volume = 1f;
	[Range(0f, 2f)]
	public float pitch = 1f;	
	public AudioClip swipe;

	public void GotoPage(int pageIndex) 
	{
		// Centering is only enabled at the end of Start, so a disabled script means the first clip
		// has not been recorded yet.
		if (centerScript.enabled)
		{
			_GotoPage (pageIndex);
		}
		else
		{
			initedPageIndex = pageIndex;
		}
	}
	
	void Start()
	{
		centerScript.onFinished = new SpringPanel.OnFinished(OnFinished);		
		firstPageClip = dragScript.panel.clipRange;

		_GotoPage (initedPageIndex);
		centerScript.enabled = true;
	}

	void OnFinished()
	{
		UpdateIconState();
	}
	
	void LateUpdate()
	{
		UpdateIconState();
	}

	void UpdateIconState()
	{
		int currentPageIndex = GetCurrentPageIndex();
		bool swiped = false;
		for (int i = 0; i < pages.Length; i++)
		{
			string newIcon = (i == currentPageIndex) ? whiteIcon : grayIcon;
			
			if (pages[i].spriteName != newIcon)
			{
				swiped = true;
				pages[i].spriteName = newIcon;
			}
		}
		if (swiped)	NGUITools.PlaySound(swipe, volume, pitch);
	}

	void _GotoPage(int pageIndex)
	{
		int originIndex = GetCurrentPageIndex();
		if (originIndex != pageIndex) 
		{
			dragScript.MoveRelative(new Vector3((originIndex-pageIndex)*firstPageClip.z,0,0));
			UpdateIconState();
		}
	}

	int GetCurrentPageIndex()
	{
		Vector4 clip = dragScript.panel.clipRange;
		return Mathf.RoundToInt( (clip.x - firstPageClip.x)/clip.z );
	}
}
