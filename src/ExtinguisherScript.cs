/*
 * Attaches an extinguisher to the cow through a joint. While active, each physics step applies XY
 * friction and drives the item along refElem's negative right axis, flattened onto the XY plane.
 * On detach it resets the cow's friction mode and stops every particle system.
 */
using UnityEngine;

public class ExtinguisherScript : ItemJointScript
{
	public float vMax;
	public float acc;
	
	public ParticleSystem[] particles;
	
	public Transform refElem;
	public float animElem;
	public Quaternion animElemRot;
	
	Quaternion iniRot;
	
	float preserveHorizontal;

	

	override public void initItem()
	{
		transform.parent = cowElem;
		transform.localRotation = Quaternion.identity;

		// This is captured once, before InitJoint, so itemAction orients refElem from the
		// attach-time root rotation and not the current one.
		iniRot = transform.root.rotation;

		//	Init Joint
		InitJoint();		
		
		preserveHorizontal = CowScript.Velocity.x;
		
		CowScript.FrictionMode = FRICTIONMODE.XY;

	}
	
	public override void destroyJoint()
	{
		base.destroyJoint();
		
		CowScript.FrictionMode = FRICTIONMODE.NONE;
		
		//	Stop Particles
		foreach(ParticleSystem s in particles)
		{
			s.Stop();
		}
	}
	
	public override void itemAction()
	{
		//	Setting Force XY
		StaticData.frictioner(rigidbody, FRICTIONMODE.XY, 0.5f, CowScript.Instance.VelMax * StaticData.KM2M);
		
		//	Setting Rotation to match cowbody
		refElem.rotation = iniRot * animElemRot;
		
		Vector3 dir = -refElem.right;
		// Zeroing z keeps the push in the XY plane, and the later normalization restores unit
		// length.
		dir.z = 0;

		
		StaticData.motor(rigidbody,
							dir.normalized,
							vMax * StaticData.KM2M,
							acc,
							preserveHorizontal);
		

	}
}
