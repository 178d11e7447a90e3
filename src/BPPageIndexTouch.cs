/*
 * Clicking this object asks the page index script to jump to its page.
 */
using UnityEngine;

public class BPPageIndexTouch : MonoBehaviour 
{
	public int pageIndex;
	public BPPageIndex pageIndexScript;
	
	// Use this for initialization
	void Start () 
	{
	}

	void OnClick() 
	{
		pageIndexScript.GotoPage(pageIndex);
	}
}
