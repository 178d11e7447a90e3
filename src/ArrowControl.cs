/*
 * Drives a paged drag panel from left and right arrow buttons. The page index comes from how far
 * the panel's clip has moved since Start, GotoPage springs the panel by whole clip widths, and the
 * arrow enable states are refreshed every LateUpdate and whenever centering finishes. Start must
 * run before any paging, because it records the first page's clip.
 */
using UnityEngine;

public class ArrowControl : ArrowController 
{
	public UIImageButton arrowLeft;
	public UIImageButton arrowRight;

	public UIDraggablePanel dragScript;
	public UICenterOnChild centerScript;
	private Vector4 firstPageClip;

	public float springStrength = 8f;

	public override bool CanShiftLeft()
	{
		return GetCurrentPageIndex() > 0;
	}

	/// <summary>
	/// Right is allowed exactly when left is not, which means only while on page 0.
	/// </summary>
	public override bool CanShiftRight()
	{
		return !CanShiftLeft();
	}

	public override void ShiftLeft()
	{
		if (CanShiftLeft()) {
			GotoPage(GetCurrentPageIndex() - 1,true,springStrength);
		}
	}

	public override void ShiftRight()
	{
		if (CanShiftRight()) {
			GotoPage(GetCurrentPageIndex() + 1,true,springStrength);
		}

	}

	// Update is called once per frame
	void LateUpdate () 
	{
		UpdateArrowState();
	}

	void Start()
	{
		// Record the clip before any move, because every page index is measured from it.
		centerScript.onFinished = new SpringPanel.OnFinished(OnFinished);		
		firstPageClip = dragScript.panel.clipRange;
		
		centerScript.enabled = true;

		uint busID = BPDataShare.Instance.rcvLogin.game.busID;

		// For busID 4 through 6 the panel opens on page 1, springing at a quarter of the usual
		// strength.
		if (busID>3 && busID<7)
		{
			GotoPage(1,true,(springStrength/4));
		}
		
	}

	void OnFinished()
	{
		UpdateArrowState();
	}

	void onSpringFinished()
	{		
		dragScript.onDragFinished();
	}
	void UpdateArrowState()
	{
		arrowLeft.isEnabled = CanShiftLeft();
		arrowRight.isEnabled = CanShiftRight();
	}

	void GotoPage(int pageIndex, bool animation = true, float spring = 0)
	{
		int originIndex = GetCurrentPageIndex();
		if (originIndex != pageIndex) 
		{
			// Each page is one clip width, so going from page 0 to page 1 with width 480 moves the
			// panel by -480 on x.
			Vector3 moveAmount = new Vector3((originIndex-pageIndex)*firstPageClip.z,0,0);

			if (animation)
			{
				Vector3 moveto = dragScript.gameObject.transform.localPosition + moveAmount;
				SpringPanel.Begin(dragScript.gameObject,moveto,spring).onFinished = new SpringPanel.OnFinished(onSpringFinished);
			}
			else
			{
				dragScript.MoveRelative(moveAmount);
				UpdateArrowState();
			}
		}
	}

	int GetCurrentPageIndex()
	{
		Vector4 clip = dragScript.panel.clipRange;
		// Example: a clip width of 480 and a clip x 960 past the first page gives index 2;
		// rounding absorbs partial drags.
		return Mathf.RoundToInt( (clip.x - firstPageClip.x)/clip.z );
	}
}
