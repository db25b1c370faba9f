using UnityEngine;

public class FanScript : ItemJointScript
{
	public float vMax;
	public float acc;
	public float vFriction = 4;
	
	Vector3 fanForce;

	
	/// <summary>
	/// The fan pushes along world +X whatever the fan's own rotation is.
	/// </summary>
	override public void initItem()
	{
		transform.parent = cowElem;
		transform.localRotation = Quaternion.identity;

		//	Init Joint
		InitJoint();		
		
		//	Initial Values
		fanForce = Vector3.right;
	}

	public override void itemAction()
	{
		//	Setting Initial State
		StaticData.stabilizer(rigidbody);
		
		//	Additional Friction
		StaticData.frictioner(	rigidbody,FRICTIONMODE.Y, vFriction, CowScript.Instance.VelMax * StaticData.KM2M);
		
		//	Displacement when landing
		StaticData.motor(rigidbody, fanForce, vMax * StaticData.KM2M, acc, 0);
		
	}

	public override void destroyJoint()
	{
		// Once released, the fan collides as a solid body instead of passing through as a trigger.
		base.destroyJoint();
		
		//	Disable item as a trigger
		collider.isTrigger = false;
	}
}
