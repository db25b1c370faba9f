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

/// <summary>
/// Builds one fly-across animation clip per cow plus a 30 second credits scroll, then plays the cow
/// clips one at a time in a loop.
/// </summary>
public class CreditsCows : MonoBehaviour
{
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
	
	/// <summary>
	/// Indexes into targets, so it must not exceed its nine entries.
	/// </summary>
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
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		string text = string.Empty;
		for (int i = 0; i < CreditsCows.cows; i++)
		{
			// Cows with an index above UnblockedCow animate the child whose name has "s" appended,
			// e.g. "credits_cow05s".
			text = CreditsCows.targets[i] + (((int)ApplicationPrefs.UnblockedCow >= i) ? string.Empty : "s");
			// The flight lasts 2 to 5 seconds. The start and end heights are each drawn from -5 to
			// 5.
			num = 2f + UnityEngine.Random.value * 3f;
			num2 = 5f - UnityEngine.Random.value * 10f;
			num3 = 5f - UnityEngine.Random.value * 10f;
			Quaternion rotation = Quaternion.Euler(0f, 0f, 270f);
			Quaternion rotation2 = Quaternion.Euler(0f, 0f, 0f);
			// Each cow crosses from x 25 to x -25 over its flight time.
			AnimationCurve curve = AnimationCurve.Linear(0f, 25f, num, -25f);
			AnimationCurve curve2 = AnimationCurve.Linear(0f, num2, num, num3);
			// The rotation goes from identity to 270 degrees about z, with each quaternion
			// component keyed on its own curve.
			AnimationCurve curve3 = AnimationCurve.Linear(0f, rotation2.x, num, rotation.x);
			AnimationCurve curve4 = AnimationCurve.Linear(0f, rotation2.y, num, rotation.y);
			AnimationCurve curve5 = AnimationCurve.Linear(0f, rotation2.z, num, rotation.z);
			AnimationCurve curve6 = AnimationCurve.Linear(0f, rotation2.w, num, rotation.w);
			AnimationClip animationClip = new AnimationClip();
			animationClip.SetCurve(text, typeof(Transform), "localPosition.x", curve);
			animationClip.SetCurve(text, typeof(Transform), "localPosition.y", curve2);
			animationClip.SetCurve(text, typeof(Transform), "localRotation.x", curve3);
			animationClip.SetCurve(text, typeof(Transform), "localRotation.y", curve4);
			animationClip.SetCurve(text, typeof(Transform), "localRotation.z", curve5);
			animationClip.SetCurve(text, typeof(Transform), "localRotation.w", curve6);
			// Clips are named action0 to action(cows-1), and Update plays them by these names.
			base.animation.AddClip(animationClip, "action" + i);
		}
		CreditsTextData[] array = this.creditsText;
		for (int j = 0; j < array.Length; j++)
		{
			CreditsTextData creditsTextData = array[j];
			// Entries with an empty message keep their existing text, size and colour, and are
			// only positioned.
			if (creditsTextData.message != string.Empty)
			{
				MESSAGE message = (MESSAGE)Enum.Parse(typeof(MESSAGE), creditsTextData.message);
				TextMesh textMesh = (TextMesh)creditsTextData.textMesh.GetComponent("TextMesh");
				textMesh.text = Messages.localize(message);
				creditsTextData.textMesh.renderer.material.color = creditsTextData.color;
				creditsTextData.textMesh.transform.localScale = new Vector3(creditsTextData.size, creditsTextData.size, 1f);
			}
			creditsTextData.textMesh.transform.localPosition = new Vector3(0f, creditsTextData.pos, 0f);
		}
		Animation animation = (Animation)this.creditsScroll.GetComponent("Animation");
		AnimationCurve curve7 = AnimationCurve.Linear(0f, 0f, 30f, 0f);
		// Over 30 seconds the scroll moves from y -4 to y 16.4, while x and z stay fixed.
		AnimationCurve curve8 = AnimationCurve.Linear(0f, -4f, 30f, 16.4f);
		AnimationCurve curve9 = AnimationCurve.Linear(0f, 11.3f, 30f, 11.3f);
		AnimationClip animationClip2 = new AnimationClip();
		// An empty path targets the creditsScroll object itself.
		animationClip2.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curve7);
		animationClip2.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curve8);
		animationClip2.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curve9);
		animation.AddClip(animationClip2, "scroll");
		animation.Play("scroll");
		this.backButton.listener = new CreditsCows.BackButton();

		if (ApplicationPrefs.Sound && ApplicationPrefs.Music)
		{
			this.music.Play();
		}
	}

	private void Update()
	{
		// A clip is queued only when none is playing, so only one cow flies at a time.
		if (!base.animation.isPlaying)
		{
			Animation expr_27 = base.animation;
			string name = "action";
			int num;
			// Post-increment: the clip named with the old value plays, and nextCow wraps to 0
			// after the last cow.
			this.nextCow = (num = this.nextCow) + 1;
			expr_27.PlayQueued(name + num);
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
