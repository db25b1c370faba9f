/*
 * Spins the object about one of its own local axes, chosen once in Start, at dps degrees per
 * second.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
	
	public enum AXIS
	{
		X,Y,Z
	}
	public RotateScript.AXIS rotationAxis;
 	
	private Vector3 direction;
 	public int dps = 10;
		
	// Use this for initialization
	void Start () {
		switch(rotationAxis)
		{
			case RotateScript.AXIS.X:
				direction = Vector3.right;
				break;
			case RotateScript.AXIS.Y:
				direction = Vector3.up;
				break;
			case RotateScript.AXIS.Z:
				direction = Vector3.forward;
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With dps at 10, a 0.02 second frame turns the object 0.2 degrees.
		transform.Rotate(direction * Time.deltaTime * dps, Space.Self);
	}
}
