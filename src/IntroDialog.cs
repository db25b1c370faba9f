/*
 * Plays a scripted cut-scene by turning the static IntroDialogData tables into clips on the
 * object's legacy Animation component and running them one at a time. Start compiles every action
 * of the chosen table into clips named action0, action1 and so on, appends a clip whose only
 * content is an endDialog event, stores the count and queues the first clip. Update queues the
 * next clip whenever nothing is playing, unless a pause clip's pauseNext event has set pause, in
 * which case it waits for a new screen press. endDialog sets end, which stops Update, and then
 * loads a scene or resumes play; the skip button reaches it too.
 */
using UnityEngine;

/// <summary>
/// Binds one transform path, relative to the animated object, to the ordered actions that Start
/// compiles for it.
/// </summary>
public class IntroDialogData
{
	public string relativePath;
	public IntroDialogAction[] actions;
	
	public IntroDialogData(string _relativePath, IntroDialogAction[] _actions)
	{
		relativePath = _relativePath;
		actions = _actions;
	}
}

/// <summary>
/// One step of a table; action picks the clip type, and the position fields matter only for moveTo
/// and nextScreen. The shorter constructors leave the positions and posZ at zero.
/// </summary>
public class IntroDialogAction
{
	public float duration;
	public string action;
	
	public float initPosX;
	public float initPosY;
	public float finalPosX;
	public float finalPosY;
	public float posZ;
	
	public IntroDialogAction(float _duration, string _action)
	{
		duration = _duration;
		action = _action;
		
		initPosX = 0;
		initPosY = 0;
		
		finalPosX = 0;
		finalPosY = 0;
		
		posZ = 0.0f;
	}
	
	public IntroDialogAction(float _duration, string _action, float _initPosX, float _initPosY, float _finalPosX, float _finalPosY)
	{
		duration = _duration;
		action = _action;
		
		initPosX = _initPosX;
		initPosY = _initPosY;
		
		finalPosX = _finalPosX;
		finalPosY = _finalPosY;
		
		posZ = 0.0f;
	}
	
	public IntroDialogAction(float _duration, string _action, float _initPosX, float _initPosY, float _finalPosX, float _finalPosY, float _posZ)
	{
		duration = _duration;
		action = _action;
		
		initPosX = _initPosX;
		initPosY = _initPosY;
		
		finalPosX = _finalPosX;
		finalPosY = _finalPosY;
		
		posZ = _posZ;
	}
}

public class IntroDialog : MonoBehaviour
{
	/// <summary>
	/// Static, so it can be set before this scene loads; endDialog reads it to return to level 0
	/// and then clears it.
	/// </summary>
	public static bool fromIntroButton = false;
	
	public AudioSource music;
	public TextMesh textDialog;
	
	//sequence_0 = first time, is necesary configure player, sequence_1= normal invocated dialog
	public int sequence;
	
	/// <summary>
	/// Tap target wired to SkipButton only when sequence is 0.
	/// </summary>
	public GUIWrapper skip;
	
	/// <summary>
	/// Each nextScreen slides container along x, first from -20 to 0, then in steps of 4.4, and
	/// finally from 13.2 to 35; the textBg blocks zoom a background in, show one text, wait for a
	/// press, blank the text and zoom out.
	/// </summary>
	private static IntroDialogData[] animationSequenceIntro = new IntroDialogData[]{
		// Screen 0
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(2f, "nextScreen", -20f, 0f, 0f, 0f)
		}),
		new IntroDialogData("textBg01", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_1"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 1
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 0f, 0f, 4.4f, 0f)
		}),	
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  2.43f, 3.08f, 2.43f, 3.08f, 0.7f)
		}),		
			
		new IntroDialogData("textBg03", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_2"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 2
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 4.4f, 0f, 8.8f, 0f)
		}),	
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  2.43f, 2.98f, 2.43f, 2.98f, 0.7f)
		}),		
		new IntroDialogData("textBg02", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_3"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.5f, "showText_4"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 3
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 8.8f, 0f, 13.2f, 0f)
		}),	
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  1.42f, 2.98f, 1.42f, 2.98f, 0.7f)
		}),		
		new IntroDialogData("textBg04", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_5"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 4
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(2f, "nextScreen", 13.2f, 0f, 35f, 0f)
		})
	};
	
	
	
	/// <summary>
	/// Same screens as animationSequenceIntro, with different Text placements and an extra Text
	/// moveTo on screen 0.
	/// </summary>
	private static IntroDialogData[] animationSequenceFinal = new IntroDialogData[]{
		// Screen 0
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(2f, "nextScreen", -20f, 0f, 0f, 0f)
		}),
		
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  2.07f, 3.08f, 2.07f, 3.08f, 0.7f)
		}),
		
		new IntroDialogData("textBg01", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_1"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 1
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 0f, 0f, 4.4f, 0f)
		}),
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  2.06f, 3.08f, 2.06f, 3.08f, 0.7f)
		}),
		new IntroDialogData("textBg03", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_2"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 2
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 4.4f, 0f, 8.8f, 0f)
		}),	
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  3.02f, 3.18f, 3.02f, 3.18f, 0.7f)
		}),
		
		new IntroDialogData("textBg02", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_3"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.5f, "showText_4"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 3
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(1f, "nextScreen", 8.8f, 0f, 13.2f, 0f)
		}),
		new IntroDialogData("Text",new IntroDialogAction[]{
			new IntroDialogAction(0.01f, "moveTo",  1.62f, 3.078f, 1.62f, 3.07f, 0.7f)
		}),
		
		new IntroDialogData("textBg04", new IntroDialogAction[]{
			new IntroDialogAction(0.5f, "zoomIn"),
			new IntroDialogAction(0.5f, "showText_5"),
			new IntroDialogAction(0.01f, "pause"),
			new IntroDialogAction(0.01f, "showText_0"),
			new IntroDialogAction(0.5f, "zoomOut")
		}),
		
		// Screen 4
		new IntroDialogData("container", new IntroDialogAction[]{
			new IntroDialogAction(2f, "nextScreen", 13.2f, 0f, 35f, 0f)
		})
	};
	
	
	
	void Start()
	{
		// Only the first-time sequence offers a skip button; any other value sets
		// GUIManager.GUIEnable to false, and endDialog restores it only for sequence 1.
		if(sequence == 0)
		{
			skip.listener = new SkipButton(this);
			skip.SetText = Messages.localize(MESSAGE.SKIP);
		}
		else
		{
			GUIManager.GUIEnable = false;
		}
		
		textDialog.renderer.material.color = new Color(0, 0, 0, 1);
		
		// Next free clip index; it rises by one per clip, so zoomOut and pause add two each and
		// every other known action one. A textBg01 block therefore yields seven clips.
		int seq = 0;
		
		IntroDialogData[] ssq;
		
		if(sequence == 0)
		{
			ssq = animationSequenceIntro;
		}
		else
		{
			ssq = animationSequenceFinal;
		}
		
		for(int i = 0; i < ssq.Length; i++)
		{
			IntroDialogData curSeq = ssq[i];
			
			string path = curSeq.relativePath;
			
			// Action strings that match no branch below add no clip and are skipped silently.
			for(int j = 0; j < curSeq.actions.Length; j++)
			{
				IntroDialogAction action = curSeq.actions[j];
				
				if(action.action == "moveTo")
				{
					// moveTo keeps posZ on both keys; with equal start and end values it simply
					// places the target for the 0.01 s duration.
					AnimationCurve x = AnimationCurve.Linear(0.0f, action.initPosX, action.duration, action.finalPosX);
					AnimationCurve y = AnimationCurve.Linear(0.0f, action.initPosY, action.duration, action.finalPosY);
					AnimationCurve z = AnimationCurve.Linear(0.0f, action.posZ, action.duration, action.posZ);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve (path,typeof(Transform), "localPosition.x", x);
					clip.SetCurve (path,typeof(Transform), "localPosition.y", y);
					clip.SetCurve (path,typeof(Transform), "localPosition.z", z);
					
					animation.AddClip(clip, "action"+seq++);
				}
				
				else if(action.action == "zoomIn")
				{
					AnimationClip clip = new AnimationClip();
					
					// Two keys 0.01 s apart with infinite tangents make a stepped constant curve;
					// here it holds m_Enabled at 1 so the renderers switch on as the zoom starts.
					Keyframe[] keyframesStart = new Keyframe[2];
					keyframesStart[0] = new Keyframe(0, 1.0f);
					keyframesStart[0].outTangent = Mathf.Infinity;
					keyframesStart[1] = new Keyframe(0.01f, 1.0f);
					keyframesStart[1].inTangent = Mathf.Infinity;
					
					AnimationCurve startVisible = new AnimationCurve(keyframesStart);
		
					// Both the child named by path under container and that child's same-named
					// child are switched on.
					clip.SetCurve ("container/"+path,typeof(MeshRenderer), "m_Enabled", startVisible);
					clip.SetCurve ("container/"+path+"/"+path,typeof(MeshRenderer), "m_Enabled", startVisible);
					
					// X and Y grow from 0 to full size over the duration while Z stays at 1.
					AnimationCurve scalingXY = AnimationCurve.Linear(0.0f, 0f, action.duration, 1f);
					AnimationCurve scalingZ = AnimationCurve.Linear(0.0f, 1f, action.duration, 1f);
					
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.x", scalingXY);
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.y", scalingXY);
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.z", scalingZ);
					
					animation.AddClip(clip, "action"+seq++);
				}
				
				else if(action.action == "zoomOut")
				{
					// The shrink and the hiding are separate clips, so the renderers are turned
					// off only after the scale has reached 0.
					AnimationCurve scalingXY = AnimationCurve.Linear(0.0f, 1f, action.duration, 0f);
					AnimationCurve scalingZ = AnimationCurve.Linear(0.0f, 1f, action.duration, 1f);
					
					AnimationClip clip = new AnimationClip();
					
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.x", scalingXY);
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.y", scalingXY);
					clip.SetCurve ("container/"+path,typeof(Transform), "localScale.z", scalingZ);
					
					animation.AddClip(clip, "action"+seq++);
					
					AnimationClip clip2 = new AnimationClip();
					Keyframe[] keyframesEnd = new Keyframe[2];
					keyframesEnd[0] = new Keyframe(0, 0f);
					keyframesEnd[0].outTangent = Mathf.Infinity;
					keyframesEnd[1] = new Keyframe(0.01f, 0f);
					keyframesEnd[1].inTangent = Mathf.Infinity;
					
					AnimationCurve endVisible = new AnimationCurve(keyframesEnd);
		
					clip2.SetCurve ("container/"+path,typeof(MeshRenderer), "m_Enabled", endVisible);
					clip2.SetCurve ("container/"+path+"/"+path,typeof(MeshRenderer), "m_Enabled", endVisible);
					
					animation.AddClip(clip2, "action"+seq++);
				}
				
				else if(action.action.StartsWith("showText"))
				{
					// The number after the underscore becomes the TextIntro.numDialog value, so
					// showText_3 selects dialog 3 and showText_0 selects TextIntro's empty entry,
					// blanking the text.
					float textSeq = float.Parse(action.action.Split(new char[]{'_'})[1]);
					
					Keyframe[] keyframesText = new Keyframe[2];
					keyframesText[0] = new Keyframe(0, textSeq);
					keyframesText[0].outTangent = Mathf.Infinity;
					keyframesText[1] = new Keyframe(0.01f, textSeq);
					keyframesText[1].inTangent = Mathf.Infinity;
					
					AnimationCurve textVisible = new AnimationCurve(keyframesText);
					
					AnimationClip clip = new AnimationClip();
					// The target path is always Text, not the entry's own path.
					clip.SetCurve("Text", typeof(TextIntro), "numDialog", textVisible);
					animation.AddClip(clip, "action"+seq++);
				}
				
				else if(action.action == "pause")
				{
					// The event at time 0 calls pauseNext on this object, so Update waits for a
					// press once this short clip ends.
					AnimationEvent eventPause = new AnimationEvent();
					eventPause.time = 0.0f;
					eventPause.functionName = "pauseNext";
					
					AnimationClip nextPauseClip = new AnimationClip();
					nextPauseClip.AddEvent(eventPause);
					
					Keyframe[] keyframesEnd = new Keyframe[2];
					keyframesEnd[0] = new Keyframe(0, 1f);
					keyframesEnd[0].outTangent = Mathf.Infinity;
					keyframesEnd[1] = new Keyframe(0.01f, 1f);
					keyframesEnd[1].inTangent = Mathf.Infinity;
					
					AnimationCurve nextPauseVisible = new AnimationCurve(keyframesEnd);
		
					// The first clip shows the renderer at nextContainer/next and the second,
					// queued only after the press, hides it again; the action's duration is not
					// used.
					nextPauseClip.SetCurve ("nextContainer/next",typeof(MeshRenderer), "m_Enabled", nextPauseVisible);
					
					AnimationClip nextPauseFalseClip = new AnimationClip();
					
					Keyframe[] keyframesEnd2 = new Keyframe[2];
					keyframesEnd2[0] = new Keyframe(0, 0f);
					keyframesEnd2[0].outTangent = Mathf.Infinity;
					keyframesEnd2[1] = new Keyframe(0.01f, 0f);
					keyframesEnd2[1].inTangent = Mathf.Infinity;
					
					AnimationCurve nextPauseVisible2 = new AnimationCurve(keyframesEnd2);
		
					nextPauseFalseClip.SetCurve ("nextContainer/next",typeof(MeshRenderer), "m_Enabled", nextPauseVisible2);

					
					animation.AddClip(nextPauseClip, "action"+seq++);
					animation.AddClip(nextPauseFalseClip, "action"+seq++);
				}
				else if(action.action == "nextScreen")
				{
					// Slides path from the initial to the final x and y over the duration with z
					// pinned at 0, for example container from 0 to 4.4 in 1 s on screen 1.
					AnimationCurve x = AnimationCurve.Linear(0.0f, action.initPosX, action.duration, action.finalPosX);
					AnimationCurve y = AnimationCurve.Linear(0.0f, action.initPosY, action.duration, action.finalPosY);
					AnimationCurve z = AnimationCurve.Linear(0.0f, 0.0f, action.duration, 0.0f);
					
					AnimationClip clip = new AnimationClip();
					clip.SetCurve (path, typeof(Transform), "localPosition.x", x);
					clip.SetCurve (path, typeof(Transform), "localPosition.y", y);
					clip.SetCurve (path, typeof(Transform), "localPosition.z", z);
					
					animation.AddClip(clip, "action"+seq++);
				}
			}
		}
		
		// The last clip carries only an endDialog event, so reaching it ends the dialog through
		// the same method as the skip button.
		AnimationClip end = new AnimationClip();
		AnimationEvent eventLevel = new AnimationEvent();
		eventLevel.time = 0.0f;
		eventLevel.functionName = "endDialog";
		
		end.AddEvent(eventLevel);
		
		animation.AddClip(end, "action"+seq++);
		
		// Equals the number of clips added, which bounds playNext.
		totalSequence = seq;
		
		playNext();
		
		if(ApplicationPrefs.Sound && ApplicationPrefs.Music)
		{
			music.Play();
		}
		
		Vector3 position = Vector3.zero;
		float deltaTime;
		
		// Seeds oldPush with the current press state so a touch still held when the scene starts
		// is not read as a new press.
		StaticData.getScreenInput(out oldPush, out position, out deltaTime);
	}

	void Update()
	{
		// end blocks further queuing after endDialog, even while clips remain.
		if(!animation.isPlaying && !end)
		{
			if(!pause)
			{
				playNext();
			}
			else
			{
				
				bool push = false;
				Vector3 position = Vector3.zero;
				float deltaTime;
				
				StaticData.getScreenInput(out push, out position, out deltaTime);
				
				// Only a change from released to pressed resumes; holding the press does nothing
				// more, and every change is remembered.
				if(oldPush != push)
				{
					if(push)
					{
						playNext();
					}
				
					oldPush = push;
				}
			}
		}
	}
	
	private int currentSequence;
	private int totalSequence;
	private bool pause;
	
	private bool end;
	
	private void playNext()
	{
		pause = false;
		
	
		// Queues the next clip by name and advances the index; once all clips are used it only
		// clears pause.
		if(totalSequence > currentSequence)
		{
			animation.PlayQueued("action"+currentSequence++);
		}
	}
	
	/// <summary>
	/// Called by name from the pause clip's animation event.
	/// </summary>
	private void pauseNext()
	{
		pause = true;
	}
	
	private void endDialog()
	{
		// Branch order matters: a set fromIntroButton wins over sequence, and only sequence 1
		// resumes the running game; any other sequence loads level 8 when no rounds have been
		// played yet, otherwise level 2.
		end = true;
		
		if(fromIntroButton)
		{
			LoaderScript.LoadLevel(0, true);
		}
		else if(sequence == 1)
		{
			GUIManager.GUIEnable = true;
			
			StatsScript.resumePause();
		}
		else if(ApplicationPrefs.TotalRounds == 0)
		{
			LoaderScript.LoadLevel(8, true);
		}
		else
		{
			LoaderScript.LoadLevel(2, true);
		}
		
		fromIntroButton = false;
	}
	
	/// <summary>
	/// Tap listener for the skip element that ends the dialog at once; as a nested class it can
	/// call the private endDialog.
	/// </summary>
	public class SkipButton : OnGUITapListener
	{
		IntroDialog td;
		
		public SkipButton(IntroDialog _td)
		{
			td = _td;
		}
		
		public void onClickButton(GUIWrapper button)
		{
			td.endDialog();
		}
	}
	
	/// <summary>
	/// Last press state seen by Update, used to detect new presses.
	/// </summary>
	private bool oldPush;
	
	
}
