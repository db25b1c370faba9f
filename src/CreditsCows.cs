/*
 * Runs the credits scene. Awake calls StaticData.iniStaticData before Start reads the preferences.
 * Start builds one fly-across animation clip per cow on this object, localizes, colours, sizes and
 * places each credit text mesh, and starts a 30-second upward scroll on creditsScroll. Update then
 * plays the cow clips one at a time in a loop, and the back button loads scene 0.
 */
using System;
using UnityEngine;

[Serializable]
public class CreditsTextData
{
	public GameObject textMesh;
	public string message;
	public float pos;
	public float size;
	public Color color;
}

public class CreditsCows : MonoBehaviour
{
	/// <summary>
	/// Child transform paths that the cow clips animate. A locked cow uses the same path with "s"
	/// appended.
	/// </summary>
	private static string[] targets = new string[]
	{
		"credits_cow01",
		"credits_cow02",
		"credits_cow03",
		"credits_cow04",
		"credits_cow05",
		"credits_cow06",
		"credits_cow07",
		"credits_cow08",
		"credits_cow09"
	};
	
	private static int cows = CowData.NumCows;
	
	private int nextCow;
	
	public GameObject creditsScroll;
	
	public CreditsTextData[] creditsText;
	
	public GUIWrapper backButton;

	public AudioSource music;

	private void Awake()
	{
		StaticData.iniStaticData();
	}

	private void Start()
	{
		float flightTime = 0f;
		float startY = 0f;
		float endY = 0f;
		string target = string.Empty;
		for (int i = 0; i < CreditsCows.cows; i++)
		{
			// Cow indices up to ApplicationPrefs.UnblockedCow use the plain path and later ones
			// use the "s" variant. For example, with UnblockedCow 2, index 2 animates
			// "credits_cow03" and index 3 animates "credits_cow04s".
			target = CreditsCows.targets[i] + (((int)ApplicationPrefs.UnblockedCow >= i) ? string.Empty : "s");
			// Random.value lies in 0..1, so each flight lasts 2 to 5 seconds, and the start and
			// end heights each fall between -5 and 5.
			flightTime = 2f + UnityEngine.Random.value * 3f;
			startY = 5f - UnityEngine.Random.value * 10f;
			endY = 5f - UnityEngine.Random.value * 10f;
			// The x, y, z and w components of the identity rotation and of a 270-degree turn about
			// Z each get their own linear curve over the same flight time.
			Quaternion endRotation = Quaternion.Euler(0f, 0f, 270f);
			Quaternion startRotation = Quaternion.Euler(0f, 0f, 0f);
			// The cow travels from local x 25 to x -25 during the flight.
			AnimationCurve curveX = AnimationCurve.Linear(0f, 25f, flightTime, -25f);
			AnimationCurve curveY = AnimationCurve.Linear(0f, startY, flightTime, endY);
			AnimationCurve curveRotX = AnimationCurve.Linear(0f, startRotation.x, flightTime, endRotation.x);
			AnimationCurve curveRotY = AnimationCurve.Linear(0f, startRotation.y, flightTime, endRotation.y);
			AnimationCurve curveRotZ = AnimationCurve.Linear(0f, startRotation.z, flightTime, endRotation.z);
			AnimationCurve curveRotW = AnimationCurve.Linear(0f, startRotation.w, flightTime, endRotation.w);
			AnimationClip animationClip = new AnimationClip();
			animationClip.SetCurve(target, typeof(Transform), "localPosition.x", curveX);
			animationClip.SetCurve(target, typeof(Transform), "localPosition.y", curveY);
			animationClip.SetCurve(target, typeof(Transform), "localRotation.x", curveRotX);
			animationClip.SetCurve(target, typeof(Transform), "localRotation.y", curveRotY);
			animationClip.SetCurve(target, typeof(Transform), "localRotation.z", curveRotZ);
			animationClip.SetCurve(target, typeof(Transform), "localRotation.w", curveRotW);
			// Clips are named "action0", "action1" and so on by cow index, and Update plays them
			// by these names.
			base.animation.AddClip(animationClip, "action" + i);
		}
		foreach (CreditsTextData creditsTextData in this.creditsText)
		{
			// Entries with an empty message keep their existing text and look, but are still
			// positioned below.
			if (creditsTextData.message != string.Empty)
			{
				// Enum.Parse throws if the stored message is not a MESSAGE name.
				MESSAGE message = (MESSAGE)Enum.Parse(typeof(MESSAGE), creditsTextData.message);
				TextMesh textMesh = (TextMesh)creditsTextData.textMesh.GetComponent("TextMesh");
				textMesh.text = Messages.localize(message);
				creditsTextData.textMesh.renderer.material.color = creditsTextData.color;
				creditsTextData.textMesh.transform.localScale = new Vector3(creditsTextData.size, creditsTextData.size, 1f);
			}
			creditsTextData.textMesh.transform.localPosition = new Vector3(0f, creditsTextData.pos, 0f);
		}
		Animation animation = (Animation)this.creditsScroll.GetComponent("Animation");
		// The empty path targets creditsScroll itself. It rises from y -4 to y 16.4 over 30
		// seconds while x and z stay fixed.
		AnimationCurve scrollX = AnimationCurve.Linear(0f, 0f, 30f, 0f);
		AnimationCurve scrollY = AnimationCurve.Linear(0f, -4f, 30f, 16.4f);
		AnimationCurve scrollZ = AnimationCurve.Linear(0f, 11.3f, 30f, 11.3f);
		AnimationClip scrollClip = new AnimationClip();
		scrollClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", scrollX);
		scrollClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", scrollY);
		scrollClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", scrollZ);
		animation.AddClip(scrollClip, "scroll");
		animation.Play("scroll");
		this.backButton.listener = new CreditsCows.BackButton();

		// Music plays only when both the sound and the music preferences are on.
		if (ApplicationPrefs.Sound && ApplicationPrefs.Music)
		{
			this.music.Play();
		}
	}

	private void Update()
	{
		if (!base.animation.isPlaying)
		{
			// A new clip is queued only once the previous one has stopped, so cows fly one at a
			// time. The name uses nextCow before the increment.
			base.animation.PlayQueued("action" + this.nextCow++);
			// With 9 cows, "action8" is queued, nextCow becomes 9 and is reset to 0, so the
			// sequence repeats.
			if (this.nextCow == CreditsCows.cows)
			{
				this.nextCow = 0;
			}
		}
	}

	private class BackButton : OnGUITapListener
	{
		public void onClickButton(GUIWrapper button)
		{
			Application.LoadLevel(0);
		}
	}
}
