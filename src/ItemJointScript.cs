/*
 * Base class for items that attach to the cow by a joint. Start resolves the cow dummy, records
 * the start time and calls initItem, which subclasses use to parent the item and call InitJoint.
 * FixedUpdate runs itemAction while itemActive is set. After duration elapses, Update calls
 * destroyJoint, and FixedUpdate switches to quadratic drag plus destroyedItemAction. Inactive
 * items are destroyed once they leave view.
 */
using UnityEngine;

public abstract class ItemJointScript : MonoBehaviour
{
	public COWDUMMY cowDummyJoint;
	public Transform itemDummy;
	
	public float duration;
	public float friction2;
		
	protected float startTime;
	protected float dTime;
	
	protected Transform cowElem;
	private Joint joint;
	
	//	ITEM PROPERTIES
	protected bool itemActive = true;
	public abstract void itemAction();
	
	void Start()
	{
		cowElem = CowScript.Instance.dummies[(int)cowDummyJoint].transform;
		
		startTime = Time.time;
		
		initItem();
	}
	public void InitJoint()
	{
		transform.parent = null;
		
		// This shifts the item so that itemDummy lands on cowElem. For example, cowElem at
		// (5,0,0), dummy at (1,0,0) and item at (0,0,0) give (4,0,0).
		Vector3 possition = cowElem.position - (itemDummy.position - transform.position);
		Vector3 aP = itemDummy.localPosition;
		
		joint = itemDummy.parent.GetComponent<Joint>();
		
		transform.position = possition;
		
		if(joint.transform.parent != null)
		{
			if(itemDummy != null)
			{
				joint.anchor = aP;
			}
			else
			{
				joint.anchor = aP - joint.transform.localPosition;
			}
		
		
		}
		else
		{
			joint.anchor = aP;
		}

		// The joint links to the rigidbody of cowElem's parent, and cowElem is then moved up to
		// that parent, so a second call would climb one more level.
		joint.connectedBody = cowElem.parent.rigidbody;
		
		Rigidbody[] list = GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody b in list)
		{
			b.isKinematic = false;
			b.velocity = cowElem.parent.rigidbody.velocity;
		}
		
		cowElem = cowElem.parent;
	}
	
	void Update()
	{
		if(CowScript.Stat == COWSTAT.NOT_INITIALIZED)
		{
			Destroy(gameObject);
		}
		
		dTime = Time.time - startTime;
		
		//	if time has passed
		if(itemActive && dTime > duration)
		{
			destroyJoint();
		}
	}
	
	void FixedUpdate()
	{
		//	IF BOX ON TOUCH OR ITEM IN ACTIVE STATE
		if(itemActive)	
		{
			//	SET ITEM BEHAVIOUR
			itemAction();
		}
		//	ELSE
		else
		{
			//	SET FALLING BEHAVIOUR
			float d;

			//	Set resistance
			Vector3 v = rigidbody.velocity;
			d = v.magnitude;
			
			//	Set a rocket resistance
			rigidbody.AddForce(rigidbody.velocity.normalized * (d*d* -friction2));
		
			destroyedItemAction();
		}
		
	
	}
	
	//	when duration time has passed	
	public virtual void destroyJoint()
	{
		//	disable the joint
		Destroy(joint);
		
		//	enable gui
		GUIManager.GUIEnable = true;
		
		//	disable action
		itemActive = false;
	}
	
	//	when item is constructed
	public virtual void  initItem()
	{
		//	disable GUI
		GUIManager.GUIEnable = false;
	}

	public virtual void destroyedItemAction()
	{
		
	}

	void OnBecameInvisible()
	{
		if(!itemActive)
			Destroy(gameObject);	
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(rigidbody.worldCenterOfMass, Vector3.one * 0.1f);
		
		if(itemDummy != null)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawCube(itemDummy.position, Vector3.one * 0.1f);
		}
	}
}
