/*
 * Holds static input and game-state values shared by the buttons, wheel and camera scripts. Reset
 * restores the defaults for a new run.
 */
using UnityEngine;

public enum CameraView{
	first,
	third,
	left,
	right,
	back,
	front
};

public class BPInput {
	public static float axisH, axisV;
	/// <summary>
	/// Gear sign: 1 for forward, -1 for reverse. The throttle multiplies by it.
	/// </summary>
	public static int	axisZ = 1;
	public static float wheelRotation;
	/// <summary>
	/// Steering limit in degrees on either side of centre.
	/// </summary>
	public static float wheelMaxRotation = 540;
	public static float cameraRotationDelta;
	public static bool	isBraked;
	public static bool	isGameOver;
	public static bool	isGamePaused;
	public static CameraView cameraView = CameraView.third;
	
	public static bool	isGameStarted;
	
	public static void Reset()
	{
		isBraked = false;
		isGameOver = false;
		isGamePaused = false;
		isGameStarted = false;

		axisH = 0;
		axisV = 0;
		axisZ = 1;
		wheelRotation = 0;
		cameraRotationDelta = 0;
		cameraView = CameraView.third;
	}
}
