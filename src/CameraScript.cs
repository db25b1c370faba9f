/*
 * A singleton camera: Awake sets frame rate, gravity and static data, and static helpers switch
 * the GUI and play sounds. setInitialStat and setFlyStat load start and end positions and field of
 * view. Update eases between them; while the cow flies or lands, the eased position is an offset
 * from the cow, with a smoothed velocity lead and a speed-based zoom.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour{
	public float vMaxCamera=100f; 
	public float zoomInc=0.2f; 
	public int minZoomHeight=25; 
	
	/// <summary>
	/// Assigned in Awake, so the static helpers need Awake to have run first.
	/// </summary>
	static CameraScript instance;
	Vector3 startPos;
	float startFov;
	
	float statInvTime, camInterpolation;
	Vector3 beginPos, endPos;
	Quaternion beginRot, endRot;
	float beginFov, endFov;
	
	public float furthestCameraZ;
	private float closestCameraZ;
	public float maxVelOffset;
	public float maxOffset;
	public float aproxOffset;
	
	private bool guiGame=true;
	public GUIManager GUIGame, GUIStats;
	
	public Transform background;
	public AudioClip fail, coin;
	private Vector3 currentVelOffset;
	
	static int idxCow;
	
	public static CameraScript Instance{
		get { return instance; }
	}
	
	public static void Reset(){
		instance.transform.position=instance.startPos;
		instance.camera.fov=instance.startFov;
		instance.setInitialStat();
	}
	
	public static void setGUIGame(){
		GUIManager.setGUI(instance.GUIGame);
		instance.guiGame=true;
	}
	
	public static void setGUIStats(){
		GUIManager.setGUI(instance.GUIStats);
		instance.guiGame=false;
	}
	
	public static void playCoinSfx(){
		instance.audio.clip=instance.coin;
		instance.audio.Play();
	}
	public static void playFailSfx(){
		instance.audio.clip=instance.fail;
		instance.audio.Play();
	}
	
	private void Awake(){
		instance=this;
		startPos=transform.position;
		startFov=camera.fov;
		Application.targetFrameRate = 60;
		camera.transparencySortMode=TransparencySortMode.Orthographic;
		
		Physics.gravity=GameData.SystemGravity;
		StaticData.iniStaticData();
	}
	private void Start (){
		closestCameraZ=transform.position.z;
		// Keeps furthestCameraZ at or below closestCameraZ, so the Mathf.Clamp calls in Update get
		// a valid range.
		if(furthestCameraZ>closestCameraZ){
			furthestCameraZ=closestCameraZ;
		}
	}
	
	
	public void setInitialStat(){
		beginPos=GameData.CAMERA_INITIAL_PLANE_POSITION;
		beginFov=13f;
		
		endPos=GameData.CAMERA_DRAG_PLANE_POSITION;
		endFov=35f;
		
		// At 0.5 per second, camInterpolation goes past 1 and the transition ends after two
		// seconds.
		statInvTime=0.5f;
		currentVelOffset=Vector3.zero;
		camInterpolation=0f;
	}
	
	public void setFlyStat(){
		// Starts from the camera's current offset from the cow and ends at zero offset.
		beginPos=transform.position-CowScript.Position;
		beginFov=camera.fov;
		
		endPos=Vector3.zero;
		endFov=35f;
		
		statInvTime=0.5f;
		camInterpolation=0f;
	}
	
	public bool statReady(){
		return camInterpolation>1f;
	}
	
	public static bool StatReady(){
		return instance.statReady();
	}
	
	
	private void Update (){
		Vector3 posCam;
		if(camInterpolation>1f){
			posCam=endPos;
			camera.fov=endFov;
		}
		else{
			float x;
			// Quadratic ease-in-out: interpolation 0.25 gives 0.125 and 0.75 gives 0.875.
			if(camInterpolation<0.5f){
				x=camInterpolation/0.5f;
				x=x*x*0.5f;
			}else{
				x=(1f-camInterpolation)/0.5f;
				x=1f-x*x*0.5f;
			}
			posCam=Vector3.Lerp(beginPos, endPos, x);
			camera.fov=Mathf.Lerp(beginFov, endFov, x);
		}
		camInterpolation+=Time.deltaTime*statInvTime;
		
		if((CowScript.Stat==COWSTAT.FLYING) || (CowScript.Stat==COWSTAT.LAND)){
			float posOffset=CowScript.Velocity.magnitude;
			// Speed is capped at maxVelOffset*0.5/1.8, and the cap maps to a lead of maxOffset.
			// E.g. maxVelOffset 36 gives a cap of 10, so speed 5 leads by half of maxOffset along
			// the velocity.
			if(posOffset>maxVelOffset*0.5f/1.8f){
				posOffset=maxVelOffset*0.5f/1.8f;
			}
			Vector3 velOffset=(CowScript.Velocity.normalized)*posOffset*maxOffset/(maxVelOffset*0.5f/1.8f);
			// Each frame closes a fraction aproxOffset of the gap, e.g. 0.1 closes 10%.
			currentVelOffset=currentVelOffset+(velOffset-currentVelOffset)*aproxOffset; 
			posCam=CowScript.Position+posCam+currentVelOffset;
			// The camera never goes below its starting height.
			posCam.y=(posCam.y<instance.startPos.y)?instance.startPos.y:posCam.y;
			transform.position=posCam;
			float velabs=Mathf.Abs(CowScript.Velocity.x);
			float zCam=transform.position.z;
			float hCow=CowScript.Instance.childs[0].rigidbody.position.y;
			// It moves zoomInc further back each frame while horizontal speed exceeds
			// vMaxCamera*0.5/1.8 (about 27.8 for 100) and the cow is above minZoomHeight;
			// otherwise it moves back in. The z always stays between furthestCameraZ and
			// closestCameraZ.
			if(velabs>vMaxCamera*0.5f/1.8f && zCam>furthestCameraZ && hCow>minZoomHeight ){
				transform.position=new Vector3(transform.position.x, transform.position.y, (Mathf.Clamp(zCam-zoomInc, furthestCameraZ, closestCameraZ)));
			}else{
				transform.position=new Vector3(transform.position.x, transform.position.y, (Mathf.Clamp(zCam+zoomInc, furthestCameraZ, closestCameraZ)));
			}
		}
		else{
			transform.position=posCam;
		}
		if(background!=null){
			Vector3 p=transform.position;
			// The background follows the camera fully in x and at 80% in y, and keeps its own z.
			p.y*=0.8f;
			background.position=new Vector3(p.x, p.y, background.position.z);
		}
	}
}
