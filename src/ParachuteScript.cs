/*
 * Attaches a parachute to the cow, then stabilizes it and adds vertical friction on each physics
 * step while active. Entering any trigger destroys the joint, which hands the item over to the
 * base class's falling behaviour.
 */
using UnityEngine;

public class ParachuteScript : ItemJointScript
{
	public float vFriction = 4;
	
	Vector3 parachuteForce;

	
	override public void initItem()
	{
		transform.parent = cowElem;
		transform.localRotation = Quaternion.identity;

		//	Init Joint
		InitJoint();		
	}

	public override void itemAction()
	{
		//	Setting Initial State
		StaticData.stabilizer(rigidbody);	
		
		//	Additional Friction
		StaticData.frictioner(	rigidbody, 
								FRICTIONMODE.Y, 
								vFriction, 
								CowScript.Instance.VelMax * StaticData.KM2M);
	}

	void OnTriggerEnter(Collider collider)
	{
		Debug.Log(gameObject.name+ " OnTriggerEnter!!!");
		destroyJoint();
	}	
}
