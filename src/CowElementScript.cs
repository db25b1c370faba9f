/*
 * Runs on each cow body part: it plays a crash sound on floor hits, starts the face impact
 * animation on a new contact while flying, and applies StaticData.frictioner every physics step.
 */
using UnityEngine;

public class CowElementScript : MonoBehaviour {
	
	private bool isColliding;
	private float vMax, friction;


	// Use this for initialization
	void Start(){
		isColliding=false;
		// VelMax in m/s, so 36 gives 10.
		vMax=CowScript.Instance.VelMax*StaticData.KM2M;
		friction=CowScript.Instance.Friction;
	}
	
	private void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.name=="Floor"){
			// Crash strength is vertical relative speed times 3.6 over 15, e.g. 10 gives 2.4.
			float p=collision.relativeVelocity.y*1.0f*3.6f/15f;
			CowScript.Instance.playCrash(p);
		}	
	    // The face impact plays only when no contact was active; any collision exit clears the
	    // flag, even if another contact remains.
	    if(!isColliding && CowScript.Instance.faceAnimator!=null && CowScript.Stat==COWSTAT.FLYING){
	    	
			CowScript.Instance.faceAnimator.Play("FaceImpact");
	    	CowScript.Instance.faceAnimator.PlayQueued("FaceIdle");
	    }
	    isColliding=true;
	}
	
	private void OnCollisionExit(Collision collision) {
		isColliding=false;
	}
	
	void FixedUpdate () {
		StaticData.frictioner(this.rigidbody, CowScript.FrictionMode, friction, vMax);		
	}
}
