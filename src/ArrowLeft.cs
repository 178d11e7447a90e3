/*
 * Forwards a click on this object to the controller's ShiftLeft.
 */
using UnityEngine;

public class ArrowLeft : MonoBehaviour 
{
	public ArrowController controller;
	
	void OnClick() 
	{
		controller.ShiftLeft();
	}
}
