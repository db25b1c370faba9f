/*
 * Drives a cow built from several rigidbodies through a state machine stepped in FixedUpdate.
 * READY_TO_LAUNCH waits for the camera and a pointer hit on the cow layer, and DRAGGED moves a
 * hinge-joint drag point under the pointer while charging a spin impulse. On release the cow
 * either resets or launches into FLYING, which ends the round once all bodies sleep or it stays
 * slow for over two seconds. Awake sets the static instance that backs the static properties, and
 * childs[0] is the reference body for position, velocity and single impulses.
 */
using UnityEngine;

public class CowScript : MonoBehaviour {
	const float minTimeDragged=0.5f;

	static CowScript instance;
	COW_ID currentCow;
		
	public static FRICTIONMODE FrictionMode;
	
	public float VelMax=300;
	public float Friction=0.1f;
	public HingeJoint dragPoint;
	public CowElementScript[] childs;
	public Transform[] dummies; // Central,FL,FR,RL,RR
	public Transform shadow;
	public AudioSource audioSource;
	public AudioClip[] moo;
	public AudioClip[] crash;
	public Animation faceAnimator;
	public TrailRenderer launchEffect;
	public Transform verticalElement; // For verticality check
	
	/// <summary>
	/// Spin-driven launch bonus kept in 0..1 while dragging and zeroed on each grab.
	/// </summary>
	float wheelImpulse;
	
	COWSTAT stat=COWSTAT.NOT_INITIALIZED;
	Vector3 iniCowPos;
	Quaternion iniCowRot;
	static LayerMask cowLayer;
	float hitDistance;
	Vector3 vIncForce;
	float maxVAng;
	/// <summary>
	/// Last time the flying cow moved at 0.5 or faster, used to force a stop.
	/// </summary>
	float timeStopped;
	float timeDragged;

///////////////////////////
// Properties
///////////////////////////
	public static CowScript Instance{
		get{
			return instance;
		}
	}
	public static COWSTAT Stat{
		get{
			return instance.stat;
		}
	}
	public static Vector3 Position{
		get{
			return instance.childs[0].transform.position;
		}
	}
	public static Vector3 Velocity{
		get{
			return instance.childs[0].rigidbody.velocity;
		}
	}
	/// <summary>
	/// Kinematic bodies are skipped, so this has no effect until setKinematic(false) has run.
	/// </summary>
	void setVelocity(Vector3 force){
		foreach(CowElementScript ces in childs){
			if(!ces.rigidbody.isKinematic)
				ces.rigidbody.velocity=force;
		}
	}
	public static Vector3 SetVelocity{
		set{
			instance.setVelocity(value);
		}
	}
	/// <summary>
	/// Unlike setVelocity, the impulse goes to childs[0] alone.
	/// </summary>
	void addVelocity(Vector3 force){
		CowElementScript ces=childs[0];
		if(!ces.rigidbody.isKinematic)
			ces.rigidbody.AddForce(force,ForceMode.Impulse);
	}
	public static Vector3 AddVelocity{
		set{
			instance.addVelocity(value);
		}
	}
	void addAcceleration(Vector3 force){
		foreach(CowElementScript ces in childs){
			if(!ces.rigidbody.isKinematic)
				ces.rigidbody.AddForce(force,ForceMode.Acceleration);
		}
	}
	public static Vector3 AddAcceleration{
		set{
			instance.addAcceleration(value);
		}
	}
	/// <summary>
	/// Sets, rather than adds, angular velocity on each non-kinematic body.
	/// </summary>
	void addTorqueVelocity(float angularVelocity){
		foreach(CowElementScript ces in childs){
			if(!ces.rigidbody.isKinematic)
				ces.rigidbody.angularVelocity=Vector3.forward*angularVelocity; // Only rotate around Z axis
		}
	}
	public static float AddTorqueVelocity{
		set{
			instance.addTorqueVelocity(value);
		}
	}
	
	/// <summary>
	/// True when verticalElement's up axis is within 10 degrees of world up; a 12-degree tilt
	/// returns false.
	/// </summary>
	public static bool checkCowVerticality(){
		float angle = Vector3.Angle(instance.verticalElement.transform.up,Vector3.up);
		return(angle<10);
	}

///////////////////////////
// Init/Reset
///////////////////////////
	public static void iniCow(COW_ID idCow){
		// Instantiate runs the new cow's Awake, which repoints instance, so the final assignment
		// records the id on the new cow; position, rotation and the drag point carry over from the
		// old one.
		if(Instance.currentCow!=idCow){
			Vector3 pos = instance.transform.position;
			Quaternion rot = instance.transform.rotation;
			HingeJoint hj = instance.dragPoint;
			DestroyObject(instance.gameObject);
			Resources.UnloadUnusedAssets();
			Object o = CowData.getCowPrefab(idCow);
			CowScript cw = Instantiate(o) as CowScript;
			Debug.Log("Cow Instance: "+cw);
			cw.transform.position=pos;
			cw.transform.rotation=rot;
			cw.dragPoint = hj;
			instance.currentCow = idCow;
		}
	}
	void Awake(){
		instance=this;
		// child[0] is always the reference element (rigidbody)
		iniCowPos = childs[0].transform.localPosition;
		iniCowRot = childs[0].transform.localRotation;
		
		// Mass normalization
		Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
		float totalMass = 0;
		foreach(Rigidbody rb in rbs)
			totalMass+=rb.mass;
		Debug.Log("Elements: "+rbs.Length+" Total cow mass: "+totalMass);
		// Scales the masses to sum to 1, e.g. bodies of 2 and 6 become 0.25 and 0.75.
		float normMass = 1/totalMass;
		foreach(Rigidbody rb in rbs)
			rb.mass *= normMass;
		
		// Find cow layer
		cowLayer = 1 << LayerMask.NameToLayer("cow");
	}
	void Start(){
	}
	/// <summary>
	/// Bodies are made kinematic before the pose is restored so physics cannot move them
	/// afterwards; the launch caps are refreshed from the stage upgrade value.
	/// </summary>
	public void reset(){
		dragPoint.connectedBody=null;
		setKinematic(true);
		childs[0].transform.localPosition = iniCowPos;
		childs[0].transform.localRotation = iniCowRot;
		animation.Play();
		CowData.VelMaxFinger=CowData.VelMaxImpulse=StageUpgradeData.getLaunchVelocity();
		launchEffect.enabled=false;
		FrictionMode=FRICTIONMODE.NONE;
		stat = COWSTAT.READY_TO_LAUNCH;
	}
	void setKinematic(bool kin){
		foreach(CowElementScript ces in childs){
			ces.rigidbody.isKinematic = kin;
		}
	}
	public bool isSleeping(){ // Check if all rigidbodies are sleping
		foreach(CowElementScript ces in childs){
			if(!ces.rigidbody.IsSleeping())
				return false;
		}
		return true;
	}
	
	public void playMoo(){
		audioSource.clip=moo[Random.Range(0,moo.Length)];
		audioSource.Play();
	}
	public void playCrash(float vol){
		audioSource.PlayOneShot(crash[Random.Range(0,crash.Length)],vol);
	}
///////////////////////////
// Update
///////////////////////////
	void FixedUpdate(){
		bool inputDown;
		Vector3 inputPos;
		float deltaTime;
		// deltaTime comes from the same call and turns each drag offset into a velocity.
		StaticData.getScreenInput(out inputDown,out inputPos,out deltaTime);
		
		switch(stat){
		case COWSTAT.READY_TO_LAUNCH:
			if(CameraScript.StatReady()){
				if(inputDown){
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(inputPos);
					if(Physics.Raycast(ray,out hit,Mathf.Infinity,cowLayer)){
						if(hit.rigidbody!=null){
							dragPoint.transform.position=hit.point;
							// Kept so the drag point follows the pointer at the same depth along
							// the camera ray.
							hitDistance = hit.distance;
							dragPoint.connectedBody=hit.rigidbody;
							animation.Stop();
							// The drag point follows the pointer exactly while the now dynamic cow
							// hangs from the hinge.
							dragPoint.rigidbody.isKinematic=true;
							setKinematic(false);
							wheelImpulse=maxVAng=0;
							if(faceAnimator!=null){
								faceAnimator.Play("FaceGrab");
							}
							launchEffect.enabled=true;
							FloorScript.setLowFriction();
							stat = COWSTAT.DRAGGED;
						}
					}
				}
			}
		break;
		case COWSTAT.DRAGGED:
			if(inputDown){
				Ray r = Camera.main.ScreenPointToRay(inputPos);
				Debug.DrawRay(Camera.main.transform.position,inputPos*100,Color.green);
				Vector3 newPos = r.origin+r.direction*hitDistance;
				Vector3 vInc = newPos-dragPoint.transform.position;
				dragPoint.transform.position+=vInc;
				// Keeps the drag point at height 0 or above.
				if(dragPoint.transform.position.y<0)
					dragPoint.transform.position = new Vector3(dragPoint.transform.position.x,0,dragPoint.transform.position.z);				
				Vector3 vWheel = dragPoint.connectedBody.angularVelocity;
				float wRot = vWheel.magnitude;
				if(wRot>maxVAng) maxVAng=wRot;
				float wRotRel = wRot/20f; // 20 => Max wRot angular velocity (rad/S)
				if(wRotRel>1) wRotRel=1;
				// Spin must exceed 85% of the 20 rad/s cap to charge: at 20 rad/s it grows 0.015
				// per step, at 10 rad/s it drops 0.035.
				wheelImpulse+=wRotRel*0.1f-0.085f; // Integrator
				if(wheelImpulse<0) wheelImpulse=0;
				else if(wheelImpulse>1) wheelImpulse=1;
				// Squaring gives a trail time of 0.25 at half charge and 1 at full charge.
				launchEffect.time = 1f*(wheelImpulse*wheelImpulse); // Trail Renderer time
				Vector3 vDir = vInc/deltaTime;
				if(vDir.magnitude>float.Epsilon) // Update vel only when moving cow
					vIncForce = vDir; // Sets launch velocity
			}else{ // Pointer is released
				dragPoint.rigidbody.isKinematic=false;
				
				// Max impulse is computed at next lines
				float crrVel = vIncForce.magnitude;
				// With VelMaxFinger 10 and VelMaxImpulse 20, a drag speed of 15 caps at 10; a full
				// wheelImpulse adds 20, and the total 30 caps at 20.
				if(crrVel>CowData.VelMaxFinger) crrVel=CowData.VelMaxFinger; // Finger drag impulse
				float velImpulse = crrVel + (wheelImpulse*CowData.VelMaxImpulse); // Wheel Rotation impulse
				if(velImpulse>CowData.VelMaxImpulse) velImpulse=CowData.VelMaxImpulse;
				// Direction comes from the last nonzero drag movement; zeroing negative x
				// afterwards can shorten the vector.
				vIncForce = vIncForce.normalized * velImpulse; // Final velocity;
				if(vIncForce.x<0) vIncForce.x=0; // Impulse only forward
				
				// Launches under a quarter of VelMaxImpulse, e.g. 5 when it is 20, reset the cow
				// and play the fail sound.
				if(vIncForce.magnitude<(CowData.VelMaxImpulse*0.25f)){
					reset();
					CameraScript.playFailSfx();
					stat = COWSTAT.READY_TO_LAUNCH;
				}else{
					// Final launch
					dragPoint.connectedBody=null;
					setVelocity(vIncForce*1.0f);
					if(faceAnimator!=null){
						faceAnimator.Play("FaceIdle");
					}
					playMoo();
					GUIManager.GUIEnable=true;
					timeStopped = Time.time;
					launchEffect.time=0.25f;
					CameraScript.Instance.setFlyStat();
					stat=COWSTAT.FLYING;
				}
				// Runs on both outcomes, replacing the low floor friction set at grab time.
				FloorScript.setGroundMaterial();
			}
		break;
		case COWSTAT.FLYING:
			float vMag = Velocity.magnitude;
			ApplicationPrefs.procScore(childs[0].rigidbody.position);
			// Trail time scales with speed: 150 against a VelMax of 300 gives 0.125.
			if(vMag>0.1f)
				launchEffect.time = 0.25f*(vMag/VelMax);
			else
				launchEffect.time = 0;
			
			bool forceStop=false;
			// Because timeStopped is refreshed at 0.5 or faster, forceStop needs over 2 continuous
			// seconds below 0.5.
			if(vMag<0.5f){
				float stpTime = Time.time-timeStopped;
				if(stpTime>2f){
					forceStop=true;
				}
			}else{
				timeStopped = Time.time;
			}
			
			// Leaving FLYING here means endRound is called only once per launch.
			if(isSleeping()||forceStop){
				stat = COWSTAT.LAND;
				RoundManager.endRound();
			}
		break;
		}
	}
}
