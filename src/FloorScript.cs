/*
 * Keeps the floor under its parent on X while holding the Y and Z it had at Start. It exposes the
 * last-awakened floor statically, so other code can reach its collider and switch between the
 * low-friction and ground physic materials. The static members require an awakened floor.
 */
using UnityEngine;

public class FloorScript : MonoBehaviour
{
	private Vector3 refPosition;
	
	private static FloorScript instance;
	
	public PhysicMaterial lowFrictionMaterial;
	
	public PhysicMaterial groundMaterial;

	
	public static FloorScript Instance
	{
		get
		{
			return FloorScript.instance;
		}
	}
	
	public static Collider floorCollider
	{
		get
		{
			return FloorScript.instance.transform.collider;
		}
	}


	
	private void Awake()
	{
		FloorScript.instance = this;
	}
	
	private void Start()
	{
		this.refPosition = base.transform.position;
	}

	public static void setLowFriction()
	{
		FloorScript.instance.gameObject.collider.material = FloorScript.instance.lowFrictionMaterial;
	}
	
	public static void setGroundMaterial()
	{
		FloorScript.instance.gameObject.collider.material = FloorScript.instance.groundMaterial;
	}
	
	private void Update()
	{
		base.transform.position = new Vector3(base.transform.parent.position.x, this.refPosition.y, this.refPosition.z);
	}
}
