/*
 * Forwards a click on this object to the controller's ShiftRight.
 */
using UnityEngine;

public class ArrowRight : MonoBehaviour 
{
	public ArrowController controller;
	
	void OnClick() 
	{
		controller.ShiftRight();
	}
}
