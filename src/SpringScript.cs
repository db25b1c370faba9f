using UnityEngine;

public class SpringScript : ItemJointScript
{
	public float force;
	/// <summary>
	/// Must be non-empty; each trigger contact plays one clip at random.
	/// </summary>
	public AudioClip[] boings;
	
	//	SYSTEM PROPERTIES
	Vector3 springForce;
	
	public Transform animatedObject;

	
	override public void initItem()
	{
		// Without an assigned object, the spring's own transform plays the animation.
		if(animatedObject == null)
		{
			animatedObject = transform;
		}
		
		springForce = Vector3.up * force * StaticData.KM2M;
		
		transform.parent = cowElem;
		transform.localRotation = Quaternion.identity;

		//	Init Joint
		InitJoint();		
	}

	public override void itemAction()
	{
		//	Stabilize Item
		StaticData.stabilizer(rigidbody);

	}

	public override void destroyJoint()
	{
		base.destroyJoint();
		
		//	Disable item as a trigger
		collider.isTrigger = false;
	}
	

	/// <summary>
	/// Fires only while the collider is a trigger, which destroyJoint turns off. The impulse goes
	/// to the spring's own body, which is jointed to the cow.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		//	Change cow potential energy to kinetic energy
		Vector3 cowV = CowScript.Velocity;
		// Removing the vertical velocity leaves only horizontal motion before the bounce.
		Vector3 cowHol = Vector3.up * Vector3.Dot(cowV, Vector3.up);
		
		CowScript.SetVelocity = cowV - cowHol;
		
		
		//	Set spring force
		rigidbody.AddForce(springForce, ForceMode.Impulse);
		
		
		//	Debugging
		Debug.Log("elem:"+rigidbody+" SpringForce: "+springForce);

		//	Play boing sound and animation
		audio.clip = boings[Random.Range(0, boings.Length)];
		animatedObject.animation.Play();
		audio.Play();
	}	
}
