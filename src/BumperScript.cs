/*
 * A bumper fires only once per instance and changes the cow's velocity toward the stage's bumper
 * impulse.
 */
using UnityEngine;

public class BumperScript : MonoBehaviour {
	
	public float impulseX, impulseY;
	bool triggered;

	// Use this for initialization
	void Start () {
		Vector2 impulse=StageUpgradeData.getBumperImpulse();
		impulseX=impulse.x;
		impulseY=impulse.y;
	}
	
	void OnTriggerEnter (Collider collider) {
		if(!triggered){
			Vector3 dir=CowScript.Velocity;
			Vector3 dirY=Vector3.Dot(dir, Vector3.up)*Vector3.up;
			Vector3 dirX=Vector3.Dot(dir, Vector3.right)*Vector3.right;
			
			// Downward speed is removed first. Vertical speed below impulseY then gets the whole
			// impulseY added, while horizontal speed is topped up to impulseX, e.g. impulseX 20
			// and x speed 15 add 5.
			if(dirY.y<0){
				CowScript.SetVelocity=dir-dirY;
			}
			if(dirY.y<impulseY){
				CowScript.AddVelocity=Vector3.up*impulseY;
			}
			if(dirX.x<impulseX){
				CowScript.AddVelocity=Vector3.right*(impulseX-dirX.x);
			}
			triggered=true;
		}
	}
}
