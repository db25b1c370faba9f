/*
 * Plays the scripted tutorial by turning a static table of steps into numbered legacy Animation
 * clips, action0 upward, and playing them one at a time. Start builds every clip up front, adds a
 * final clip whose event ends the tutorial, then starts the first clip. Update starts the next
 * clip whenever nothing is playing. If a pause step's event has set the pause flag, it first waits
 * for a fresh press. Ending, by the final clip or by the skip button, loads scene 0 when
 * fromTutorialButton is set and scene 2 otherwise.
 */
using UnityEngine;

public class TutorialDialog : MonoBehaviour
{

	/// <summary>
	/// endDialog reads this to choose the scene to load and then clears it, so it only affects one
	/// tutorial run.
	/// </summary>
	public static bool fromTutorialButton = false;

	public GameObject title;
	
	public AudioSource music;

	public GUIWrapper skip;

	/// <summary>
	/// Index of the next clip to play; totalSequence is how many clips Start made, the end clip
	/// included.
	/// </summary>
	private int currentSequence = 0;
	private int totalSequence = 0;

	private bool pause = false;
	
	private bool end = false;

	/// <summary>
	/// Press state from the last input read, so a touch held from before only counts after a
	/// release and a new press.
	/// </summary>
	private bool oldPush = false;

	/// <summary>
	/// Tutorial script in play order. hand steps animate the object at path "hand", and screens
	/// steps slide the "screens" strip 8 units each time. A pause step adds two clips, so clip
	/// numbers drift from step indexes.
	/// </summary>
	private static TutorialDialogData[] animationSequence = {
		new TutorialDialogData ("hand", new TutorialDialogAction[] {
			new TutorialDialogAction (0.01f, "showText_1"),
			new TutorialDialogAction (1f, "showHand", -2.3f, -1.2f, -2.3f, -1.2f),
			new TutorialDialogAction (1.2f, "moveTo", -2.3f, -1.2f, 0.33f, -0.28f),
			new TutorialDialogAction (1f, "showClick"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (0.1f, "hideClick"),
			new TutorialDialogAction (0.5f, "hideHand")			
		}),
		new TutorialDialogData ("screens", new TutorialDialogAction[] {
			new TutorialDialogAction (1f, "nextScreen", 0f, 1.1f, 8f, 1.1f)}),
		new TutorialDialogData ("hand", new TutorialDialogAction[] {
			new TutorialDialogAction (0.01f, "showText_2"),
			new TutorialDialogAction (1.2f, "showHand", -0.05f, 0.79f, -0.05f, 0.79f),
			new TutorialDialogAction (0.5f, "showClick"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (0.5f, "moveTo", -0.05f, 0.79f, -2.63f, 1.81f),
			new TutorialDialogAction (0.5f, "hideClick"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (0.5f, "hideHand"),
			new TutorialDialogAction (0.01f, "showText_3"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (0.5f, "showHand", 0.35f, 1.5f, 0.35f, 1.5f),
			new TutorialDialogAction (1f, "showClick"),			
			new TutorialDialogAction (0.2f, "moveTo", 0.35f, 1.5f, 0f, 1.8f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.8f, -0.35f, 1.5f),
			new TutorialDialogAction (0.2f, "moveTo", -0.35f, 1.5f, 0f, 1.2f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.2f, 0.35f, 1.5f),
			new TutorialDialogAction (0.2f, "moveTo", 0.35f, 1.5f, 0f, 1.8f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.8f, -0.35f, 1.5f),
			new TutorialDialogAction (0.2f, "moveTo", -0.35f, 1.5f, 0f, 1.2f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.2f, 0.35f, 1.5f),
			new TutorialDialogAction (0.2f, "moveTo", 0.35f, 1.5f, 0f, 1.8f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.8f, -0.35f, 1.5f),
			new TutorialDialogAction (0.2f, "moveTo", -0.35f, 1.5f, 0f, 1.2f),
			new TutorialDialogAction (0.2f, "moveTo", 0f, 1.2f, 0.35f, 1.5f),
			new TutorialDialogAction (0.5f, "moveTo", 0.35f, 1.5f, -1.63f, 2f),
			new TutorialDialogAction (0.5f, "hideClick"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (0.5f, "hideHand")			
		}),
		new TutorialDialogData ("screens", new TutorialDialogAction[] {
			new TutorialDialogAction (1f, "nextScreen", 8f, 1.1f, 16f, 1.1f)}),
		new TutorialDialogData ("hand", new TutorialDialogAction[] {
			new TutorialDialogAction (0.01f, "showText_4"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (1f, "showHand", -2.3f, -1.2f, -2.3f, -1.2f),
			new TutorialDialogAction (1.2f, "moveTo", -2.3f, -1.2f, -2.55f, 1.93f),
			new TutorialDialogAction (1f, "showClick"),
			new TutorialDialogAction (0.5f, "hideClick"),
			new TutorialDialogAction (0.5f, "hideHand")		
		}),
		new TutorialDialogData ("screens", new TutorialDialogAction[] {
			new TutorialDialogAction (1f, "nextScreen", 16f, 1.1f, 24f, 1.1f)}),
		new TutorialDialogData ("hand", new TutorialDialogAction[] {
			new TutorialDialogAction (0.01f, "showText_5"),
			new TutorialDialogAction (0.01f, "pause"),
			new TutorialDialogAction (1f, "showHand", -2.3f, -1.2f, -2.3f, -1.2f),
			new TutorialDialogAction (1.2f, "moveTo", -2.3f, -1.2f, -1.45f, 2.11f),
			new TutorialDialogAction (1f, "showClick"),
			new TutorialDialogAction (0.5f, "hideClick"),
			new TutorialDialogAction (0.1f, "showText_0"),
			new TutorialDialogAction (0.5f, "hideHand")		
		})


	};

	// Use this for initialization
	void Start ()
	{
		
		TextMesh titleText = (TextMesh)title.GetComponent (typeof(TextMesh));
		// The title shows the localized tutorial heading, tinted yellow-orange.
		titleText.renderer.material.color = new Color (1f, 0.8f, 0.1f, 1f);
		titleText.text = Messages.localize (MESSAGE.TUTORIAL);
		
		skip.listener = new SkipButton(this);
		skip.SetText = Messages.localize (MESSAGE.SKIP);
		
		// Local counter that hides the field of the same name; its final count is copied into the
		// field after the last clip.
		int totalSequence = 0;
		
		for (int i = 0; i < animationSequence.Length; i++) {
			
			TutorialDialogData data = animationSequence [i];
			string path = data.relativePath;
			
			for (int j=0; j<data.actions.Length; j++) {
				
				TutorialDialogAction actions = data.actions [j];
				
				// Each step kind becomes one clip named actionN, except pause, which makes two. An
				// unknown kind adds no clip.
				if (actions.action == "showHand") {
					
					// showHand moves the hand from its start to end point at fixed z -0.88. It
					// fades the hand01 material at grey 0.5 from alpha 0 to 1 over the step's
					// duration.
					AnimationCurve initX = AnimationCurve.Linear (0, actions.initPosX, actions.duration, actions.finalPosX);
					AnimationCurve initY = AnimationCurve.Linear (0, actions.initPosY, actions.duration, actions.finalPosY);
					AnimationCurve initZ = AnimationCurve.Linear (0, -0.88f, actions.duration, -0.88f);
					
					AnimationCurve colorR = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					AnimationCurve colorG = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					AnimationCurve colorB = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					AnimationCurve colorA = AnimationCurve.Linear (0, 0f, actions.duration, 1f);
			
					AnimationClip clip = new AnimationClip ();
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.r", colorR);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.g", colorG);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.b", colorB);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.a", colorA);
					
					clip.SetCurve (path, typeof(Transform), "localPosition.x", initX);
					clip.SetCurve (path, typeof(Transform), "localPosition.y", initY);
					clip.SetCurve (path, typeof(Transform), "localPosition.z", initZ);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action == "hideHand") {
					AnimationClip clip = new AnimationClip ();
					
					AnimationCurve colorR = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					AnimationCurve colorG = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					AnimationCurve colorB = AnimationCurve.Linear (0, 0.5f, actions.duration, 0.5f);
					// hideHand only fades: alpha goes from 1 to 0 and the position is left where
					// the last step put it.
					AnimationCurve colorA = AnimationCurve.Linear (0, 1f, actions.duration, 0f);
			
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.r", colorR);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.g", colorG);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.b", colorB);
					clip.SetCurve (path + "/hand01", typeof(Material), "_Color.a", colorA);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action == "showClick") {
					
					AnimationCurve scale = AnimationCurve.Linear (0, 0f, actions.duration, 1f);
		
					// Two keys with infinite tangents make a stepped curve, so m_Enabled holds 1
					// for the whole clip instead of blending.
					Keyframe[] ks = new Keyframe[2];
					ks [0] = new Keyframe (0, 1);
					ks [0].outTangent = float.PositiveInfinity;
					ks [1] = new Keyframe (actions.duration, 1);
					ks [1].inTangent = float.PositiveInfinity;
					AnimationCurve visible = new AnimationCurve (ks);
					
					AnimationClip clip = new AnimationClip ();
					clip.SetCurve (path + "/hand_click01", typeof(MeshRenderer), "m_Enabled", visible);
					clip.SetCurve (path + "/hand_click02", typeof(MeshRenderer), "m_Enabled", visible);
					
					// The click marks grow from 0 to 1.
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.x", scale);
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.y", scale);
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.z", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.x", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.y", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.z", scale);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action == "hideClick") {
					
					// The marks shrink from 1 to 0. The stepped curve keeps the renderers enabled
					// until the last key, where they switch off.
					AnimationCurve scale = AnimationCurve.Linear (0, 1f, actions.duration, 0f);
		
					Keyframe[] ks = new Keyframe[2];
					ks [0] = new Keyframe (0, 1);
					ks [0].outTangent = float.PositiveInfinity;
					ks [1] = new Keyframe (actions.duration, 0);
					ks [1].inTangent = float.PositiveInfinity;
					AnimationCurve visible = new AnimationCurve (ks);
					
					AnimationClip clip = new AnimationClip ();
					clip.SetCurve (path + "/hand_click01", typeof(MeshRenderer), "m_Enabled", visible);
					clip.SetCurve (path + "/hand_click02", typeof(MeshRenderer), "m_Enabled", visible);
					
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.x", scale);
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.y", scale);
					clip.SetCurve (path + "/hand_click01", typeof(Transform), "localScale.z", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.x", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.y", scale);
					clip.SetCurve (path + "/hand_click02", typeof(Transform), "localScale.z", scale);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action == "moveTo") {
					
					// Moves the hand in a straight line over the duration. The run of 0.2 s moves
					// in the script traces a diamond around (0, 1.5) three times.
					AnimationCurve dirX = AnimationCurve.Linear (0, actions.initPosX, actions.duration, actions.finalPosX);
					AnimationCurve dirY = AnimationCurve.Linear (0, actions.initPosY, actions.duration, actions.finalPosY);
					AnimationCurve dirZ = AnimationCurve.Linear (0, -0.88f, actions.duration, -0.88f);
		
					AnimationClip clip = new AnimationClip ();
					clip.SetCurve (path, typeof(Transform), "localPosition.x", dirX);
					clip.SetCurve (path, typeof(Transform), "localPosition.y", dirY);
					clip.SetCurve (path, typeof(Transform), "localPosition.z", dirZ);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action.StartsWith ("showText")) {
					
					// The number after the underscore, e.g. 3 from showText_3, is keyed into
					// numDialog of the TextTutorial on child Text, which restarts its typing.
					// showText_0 picks that script's empty entry and clears the text.
					float value = float.Parse (actions.action.Split ('_') [1]);
		
					Keyframe[] ks = new Keyframe[2];
					ks [0] = new Keyframe (0, value);
					ks [0].outTangent = float.PositiveInfinity;
					ks [1] = new Keyframe (0.01f, value);
					ks [1].inTangent = float.PositiveInfinity;
					AnimationCurve curve = new AnimationCurve (ks);
					
					AnimationClip clip = new AnimationClip ();
					clip.SetCurve ("Text", typeof(TextTutorial), "numDialog", curve);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					
				} else if (actions.action == "pause") {
					// The first clip fires pauseNext at time 0 and turns on the "next" prompt.
					// Once it ends, Update waits for a press, and the second clip, played after
					// that press, turns the prompt off.
					AnimationEvent evt = new AnimationEvent ();
					evt.time = 0f;
					evt.functionName = "pauseNext";
					
					AnimationClip clip = new AnimationClip ();
					clip.AddEvent (evt);
					
					Keyframe[] ks = new Keyframe[2];
					ks [0] = new Keyframe (0, 1);
					ks [0].outTangent = float.PositiveInfinity;
					ks [1] = new Keyframe (0.01f, 1);
					ks [1].inTangent = float.PositiveInfinity;
					AnimationCurve curve = new AnimationCurve (ks);
					
					clip.SetCurve ("nextContainer/next", typeof(MeshRenderer), "m_Enabled", curve);
		
					AnimationClip clipOff = new AnimationClip ();
		
					Keyframe[] ksr = new Keyframe[2];
					ksr [0] = new Keyframe (0, 0);
					ksr [0].outTangent = float.PositiveInfinity;
					ksr [1] = new Keyframe (0.01f, 0);
					ksr [1].inTangent = float.PositiveInfinity;				
					AnimationCurve curveOff = new AnimationCurve (ksr);

					clipOff.SetCurve ("nextContainer/next", typeof(MeshRenderer), "m_Enabled", curveOff);
					
					animation.AddClip (clip, "action" + (totalSequence++));
					animation.AddClip (clipOff, "action" + (totalSequence++));
					
				} else if (actions.action == "nextScreen") {
					
					// Slides the screens object, at z -0.69, from one screen position to the next.
					AnimationCurve dirX = AnimationCurve.Linear (0, actions.initPosX, actions.duration, actions.finalPosX);
					AnimationCurve dirY = AnimationCurve.Linear (0, actions.initPosY, actions.duration, actions.finalPosY);
					AnimationCurve dirZ = AnimationCurve.Linear (0, -0.69f, actions.duration, -0.69f);
		
					AnimationClip clipOff = new AnimationClip ();
					clipOff.SetCurve (path, typeof(Transform), "localPosition.x", dirX);
					clipOff.SetCurve (path, typeof(Transform), "localPosition.y", dirY);
					clipOff.SetCurve (path, typeof(Transform), "localPosition.z", dirZ);
					
					animation.AddClip (clipOff, "action" + (totalSequence++));
					
				}
			}
		}
		
		// The end clip has no curves, only an event at time 0 that calls endDialog. It is numbered
		// after every step, so it runs last.
		AnimationClip lastClip = new AnimationClip ();
		
		AnimationEvent lastEvent = new AnimationEvent ();
		lastEvent.time = 0f;
		lastEvent.functionName = "endDialog";
		lastClip.AddEvent (lastEvent);
		
		animation.AddClip (lastClip, "action" + (totalSequence++));
		
		this.totalSequence = totalSequence;
		
		// Starts action0; the rest follow from Update.
		playNext ();
		
		if(ApplicationPrefs.Sound && ApplicationPrefs.Music)
		{
			music.Play ();
		}
		
		Vector3 position = Vector3.zero;
		float deltaTime;
		
		// Reads input once so a touch or click already held at start is not taken as the first
		// press.
		StaticData.getScreenInput (out oldPush, out position, out deltaTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Acts only between clips, once the previous clip has stopped.
		if (!animation.isPlaying) {
			if(!end)
			{				
				if (!pause) {
					playNext ();
				} else {
					
					bool push = false;
					Vector3 position = Vector3.zero;
					float deltaTime;
					
					StaticData.getScreenInput (out push, out position, out deltaTime);
					
					// Advances only on a change from released to pressed. Releases just update
					// oldPush.
					if (oldPush != push) {
						if (push) {
							playNext ();
						}
						oldPush = push;
					}
				}			
			}
		}
	}
	
	void playNext ()
	{
		pause = false;
		// Past the last clip nothing is queued, so once the end clip has played Update does
		// nothing more.
		if (totalSequence > currentSequence) {
			animation.PlayQueued ("action" + currentSequence++);
		}
	}
	
	/// <summary>
	/// Called by the animation event of a pause clip. Update then holds the next clip until a new
	/// press.
	/// </summary>
	void pauseNext ()
	{
		pause = true;
	}
	
	void endDialog ()
	{
		// end keeps Update from starting more clips while the next scene loads.
		end = true;
		if(fromTutorialButton)
		{
			LoaderScript.LoadLevel (0, true);
		}else{
			LoaderScript.LoadLevel (2, true);
		}
		fromTutorialButton = false;
	}
	
	public class SkipButton : OnGUITapListener
	{
		
		private TutorialDialog td;

		public SkipButton (TutorialDialog _td)
		{
			td = _td;
		}
		
		public void onClickButton (GUIWrapper button){
			// Skipping calls endDialog directly, so it goes to the same scene the end clip would
			// choose.
			td.endDialog ();
		}
	
	}
}
