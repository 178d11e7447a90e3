using UnityEngine;

/// <summary>
/// Base for page controllers that ArrowLeft and ArrowRight call; the default allows no movement in
/// either direction.
/// </summary>
public class ArrowControlIer : MonoBehaviour 
{

	public virtual void ShitLeft()
	{
	}

	public virtual void ShitRight()
	{
	}

	public virtual bool CanShitLeft()
	{
		return false;
	}

	public virtual bool CanShiftRight()
	{
		return false;
	}
}
