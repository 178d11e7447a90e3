/*
 * Base for arrow-driven pagers: shifts do nothing and both directions report unavailable until a
 * subclass overrides them.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour 
{

	public virtual void ShiftLeft()
	{
	}

	public virtual void ShiftRight()
	{
	}

	public virtual bool CanShiftLeft()
	{
		return false;
	}

	public virtual bool CanShiftRight()
	{
		return false;
	}
}
