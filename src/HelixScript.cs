/*
 * Attaches a lift item to the cow, stabilizes it and drives it straight up on each physics step
 * while active. The cow's friction mode is Y while the item is attached and is reset to NONE when
 * the joint is destroyed.
 */
using UnityEngine;

public class HelixScript : ItemJointScript
{
	
	public float vMax;
	public float acc;
	

	
	override public void initItem()
	{
		transform.parent = cowElem;
		transform.localRotation = Quaternion.identity;

		//	Init Joint
		InitJoint();		
		
		CowScript.FrictionMode = FRICTIONMODE.Y;

	}
	
	public override void itemAction()
	{
		//	Setting Initial State
		StaticData.stabilizer(rigidbody);
		
		//	Setting Displacement
		StaticData.motor(rigidbody, Vector3.up, vMax * StaticData.KM2M, acc, 0);

	}
	
	public override void destroyJoint()
	{
		base.destroyJoint();
		CowScript.FrictionMode = FRICTIONMODE.NONE;
	}
}
