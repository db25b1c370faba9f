/*
 * A sky bumper effect: it attaches to the main camera, is centred there in x and y, and destroys
 * itself after duration. Each physics step, StaticData.motor drives the cow's first child
 * rigidbody along the impulse direction.
 */
using UnityEngine;

public class BumperSkyScript : MonoBehaviour {

	public float velX, velY;
	public float acc, duration;
	public Transform particles;
	
	Vector3 dir;
	float vMax, preserveHorizontal;

	// Use this for initialization
	void Start () {
		Vector2 impulse=StageUpgradeData.getBumperImpulse();
		velX=impulse.x;
		velY=impulse.y;
		dir=new Vector3(velX, velY, 0);
		// vMax is the impulse length, e.g. (30, 40) gives vMax 50 and dir (0.6, 0.8).
		vMax=dir.magnitude;
		dir=dir.normalized;
		preserveHorizontal=CowScript.Velocity.x;
		
		transform.parent=Camera.main.transform;
		Vector3 p=transform.localPosition;
		p.x=p.y=0;
		transform.localPosition=p;
		Destroy(gameObject, duration);
	}
	
	void FixedUpdate () {
		StaticData.motor(CowScript.Instance.childs[0].rigidbody, dir, vMax, acc, preserveHorizontal);
	}
}
