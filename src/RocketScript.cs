/*
 * Attaches a rocket to the cow and pushes it along a direction tilted by angle, passing the cow's
 * horizontal speed from attach time to the motor. Optional XY friction is set on attach and
 * cleared on detach. After detaching, the item turns each step by the angle between its successive
 * velocities.
 */
using UnityEngine;

public class RocketScript : ItemJointScript
{
	
	public float vMax;
	public float acc;
	public float angle;
	public bool frictionmode;
	
	public ParticleSystem particles;
	
	Vector3 rocketDir;
	
	float preserveHorizontal;

	Vector3 lastVelocity;
	
	
	override public void initItem()
	{
		
		//ANGLE - COW ASYMMETRY
		Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
		// For example, an angle of 90 gives rocketDir equal to Vector3.up.
		rocketDir = rot*Vector3.right;
		transform.localRotation = Quaternion.Inverse(rot);
		
		
		//INIT JOINT
		InitJoint();
		
		//PRESERVE HORIZONTAL IF IS RIGHT
		preserveHorizontal = CowScript.Velocity.x;
		
		//SET FRICTION TO BACK/LEFT
		if(frictionmode)
			CowScript.FrictionMode = FRICTIONMODE.XY;
	}
	
	public override void itemAction()
	{
		//	SETTING DISPLACEMENT
		StaticData.motor(rigidbody, rocketDir, vMax * StaticData.KM2M, acc, preserveHorizontal);
				
	}
	
	public override void destroyJoint()
	{
		base.destroyJoint();
		
		if(frictionmode)
			CowScript.FrictionMode = FRICTIONMODE.NONE;
		
		lastVelocity = rigidbody.velocity;
	}
	
	public override void destroyedItemAction()
	{
		float angle = Vector3.Angle(lastVelocity, rigidbody.velocity);
		transform.Rotate(Vector3.forward, angle);
		
		lastVelocity = rigidbody.velocity;
	}
}
