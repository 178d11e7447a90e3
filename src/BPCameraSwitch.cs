/*
 * Switches between first-person and third-person views. The last instance to start is published in
 * current so other scripts can force a view. Each change shows the mirror sprites and the four
 * cached car cameras for first person, and the third-person camera otherwise.
 */
using UnityEngine;

public class BPCameraSwitch : MonoBehaviour {
	public static BPCameraSwitch current;
	public UISprite	mirrorTop;
	public UISprite	mirrorLeft;
	public UISprite	mirrorRight;  
	
	void Start () {
		current = this;
	}
	
	public void SwitchCameraView(CameraView view)
	{
		// Does nothing when the requested view is already active.
		if(BPInput.cameraView != view){
			BPInput.cameraView = view;
			SwitchCamera();
		}
	}
	
	void OnClick()
	{
		// Any view other than first, including left, right, back or front, goes to first.
		if(CameraView.first == BPInput.cameraView){
			BPInput.cameraView = CameraView.third;
		}else{
			BPInput.cameraView = CameraView.first;
		}
		SwitchCamera();
	}
	
	private void SwitchCamera()
	{
		bool isFirstOn = (CameraView.first == BPInput.cameraView);
		mirrorTop.gameObject.SetActive(isFirstOn);
		mirrorLeft.gameObject.SetActive(isFirstOn);
		mirrorRight.gameObject.SetActive(isFirstOn);
		CarControleScript.cachedCameraBack.gameObject.SetActive(isFirstOn);
		CarControleScript.cachedCameraFront.gameObject.SetActive(isFirstOn);
		CarControleScript.cachedCameraLeft.gameObject.SetActive(isFirstOn);
		CarControleScript.cachedCameraRight.gameObject.SetActive(isFirstOn);
		
		CarCameraScript.thirdPersonCamera.SetActive(!isFirstOn);
	}
}
