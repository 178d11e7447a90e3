/*
 * Plays the result intro. It forces the third-person view, orbits the camera around the bus for
 * rotationDegree degrees, then shows the result dialog. A win removes the crash tips and plays a
 * sound. A loss scales the tips in and back out with iTween. A click can end the orbit early.
 */
using UnityEngine;

public class PreResult : MonoBehaviour {
	public UIPanel	panel;
	public GameObject	crashTips;
	public AudioClip	audioClipDone;
	public float	rotationDegree = 360;
	public float	degreePerSeconds = 30;
	
	private float	timePast = 0;
	private float	timeRotation = 0;
	private bool	pressState = false;
	private bool	rotationState = false;
	//save tips show flag.
	private bool	started = false;
	
	void Start () {
		// With the defaults the orbit lasts 360 / 30 = 12 seconds.
		timeRotation = rotationDegree / degreePerSeconds;

		if(null == panel){
			panel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
		
		BPCameraSwitch.current.SwitchCameraView(CameraView.third);

		uint busID = BPDataShare.Instance.rcvLogin.game.busID;
		CarCameraScript.current.UpdateCameraPosition(BPConstant.cameraHeight[busID-1], BPConstant.cameraDistance[busID-1], false);
		
		if(ResultScene.iswin){
			Destroy (crashTips);
			NGUITools.PlaySound(audioClipDone);
		}else{
			crashTips.transform.localScale = Vector3.zero;
		}
	}
	
	void Update () {
		timePast += Time.deltaTime;
		if(timePast < timeRotation){
			rotationState = true;
			RotateAroundUpdate();
		}else{
			ShowResult();
		}
		
		// started makes sure the crash-tips animation begins only once.
		if(!ResultScene.iswin && !started){
			started = true;
			iTween.ScaleTo (crashTips, 
			                           iTween.Hash("x",1,"y",1,"z",1,
			            "time", 1.2f,"easeType", "easeOutBack",
			            "oncomplete", "CrashTipsShown","oncompletetarget", gameObject));
		}
	}
	
	/// <summary>
	/// iTween calls this through oncomplete on this gameObject to shrink the tips back to zero.
	/// </summary>
	void CrashTipsShown () {
		iTween.ScaleTo (crashTips, 
			iTween.Hash("x",0,"y",0,"z",0,"time", 1.2f,"easeType", "easeInBack"));
	}
	
	void RotateAroundUpdate()
	{
		Transform bus = CarControleScript.cachedBus;
		Transform camTransform = CarCameraScript.current.cachedTransform;
		camTransform.RotateAround(bus.position, bus.up, Time.deltaTime * degreePerSeconds);
	}
	
	void OnPress(bool pressed)
	{
		// rotationState is set on the first Update that still has orbit time left. From then on,
		// presses no longer change pressState.
		if(!rotationState){
			pressState = pressed;
		}
	}
	
	void OnClick()
	{
		// A click while pressState is false shows the result at once. Otherwise it only clears the
		// flag.
		if(!pressState){
			ShowResult();
		}else{
			pressState = false;
		}
	}
	
	void ShowResult()
	{
		// On a win the tips were already destroyed in Start, and Unity's null check covers that.
		if(null != crashTips){
			Destroy(crashTips);
		}
		
		Transform carRootCachedTransform = CarControleScript.cachedBus;
		HighlightCollider hl = carRootCachedTransform.GetComponent<HighlightCollider>();
		if(null != hl){
			Destroy(hl);
		}

		// The panel is taken off the dialog queue before the result dialog is shown.
		SHDialogQueue.Instance.RemoveDialog(panel.gameObject);
		BPUtility.PopGameResultDialog();
	}
}
