/*
 * Declares friction mode options and an interface that receives left and right gesture callbacks.
 */
using UnityEngine;

public enum FRICTIONMODE
{
	NONE,
	XY,
	Y
}

public interface OnGestureListener
{

	void onGestureLeft ();

	void onGestureRight ();

}
