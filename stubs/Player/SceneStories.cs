// Stand-in for the Unity player: the scenes that play clips built in code: 9 the intro, 8 the
// tutorial, 6 a cow's story (over the round's stats), 10 the final story (over them too) and 7 the
// credits. The "next" marker that asks for a tap is a ">>" text; a tap anywhere goes on.
using UnityEngine;

static partial class Scenes
{
	static MeshRenderer Mesh(string name, Transform parent, bool enabled = true, float x = 0f, float y = 0f)
	{
		MeshRenderer r = Obj(name, parent, x, y).AddComponent<MeshRenderer>();
		r.enabled = enabled;
		return r;
	}

	static TextMesh Text3D(string name, Transform parent, string text = "")
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>The marker shown while a line waits for a tap.</summary>
	static void Next(Transform parent)
	{
		Text3D("next", parent, ">>").renderer.enabled = false;
	}

	static GUIWrapper Skip()
	{
		return Label(Gui("GUI").transform, "Skip", "", ANCHOR.BOTTOMRIGHT, -80f, 40f, true);
	}

	/// <summary>The intro (sequence 0) or the final story (sequence 1): speech bubbles over a sliding container.</summary>
	static void Story(int sequence)
	{
		GameObject root = Obj(sequence == 0 ? "Intro" : "Final", null);
		root.AddComponent<Animation>();
		IntroDialog dialog = root.AddComponent<IntroDialog>();
		dialog.sequence = sequence;
		Transform container = Obj("container", root.transform, -20f).transform;
		for (int i = 1; i <= 4; i++)
		{
			string bubble = "textBg0" + i;
			Mesh(bubble, Mesh(bubble, container, false, 4.4f * (i - 1)).transform, false);
		}
		TextMesh text = Text3D("Text", root.transform);
		TextIntro typing = text.gameObject.AddComponent<TextIntro>();
		typing.numDialogs = 5;
		typing.messageNameBase = sequence == 0 ? "INTRO" : "FINAL";
		dialog.textDialog = text;
		Next(Obj("nextContainer", root.transform).transform);
		dialog.music = Sound(Obj("Music", root.transform), sequence == 0 ? "intro_music" : "final_music", 60f);
		if (sequence == 0)
		{
			MainCamera(new Vector3(0f, 0f, -10f), 60f);
			dialog.skip = Skip();
		}
	}

	static void Tutorial()
	{
		MainCamera(new Vector3(0f, 0f, -10f), 60f);
		GameObject root = Obj("Tutorial", null);
		root.AddComponent<Animation>();
		TutorialDialog dialog = root.AddComponent<TutorialDialog>();
		Transform hand = Obj("hand", root.transform).transform;
		Mesh("hand01", hand);
		Mesh("hand_click01", hand, false);
		Mesh("hand_click02", hand, false);
		Mesh("screens", root.transform);
		TextMesh text = Text3D("Text", root.transform);
		text.gameObject.AddComponent<TextTutorial>().numDialogs = 5;
		dialog.title = Text3D("Title", root.transform).gameObject;
		Next(Obj("nextContainer", root.transform).transform);
		dialog.music = Sound(Obj("Music", root.transform), "tutorial_music", 60f);
		dialog.skip = Skip();
	}

	/// <summary>The windows each story's table names, and its count of lines.</summary>
	static readonly int[][] storyWindows = {
		new[] { 1, 2 }, new[] { 1, 2, 3 }, new[] { 1, 2, 3, 4 }, new[] { 1, 2, 3, 4, 5 },
		new[] { 1, 2, 3, 5, 6 }, new[] { 1, 4, 5, 7 }, new[] { 1, 2, 3, 6, 8 }, new[] { 1, 2, 5, 6, 9 } };
	static readonly int[] storyLines = { 16, 14, 18, 13, 11, 12, 15, 16 };

	static void CowStories()
	{
		GameObject root = Obj("Dialogs", null);
		DialogLauncher launcher = root.AddComponent<DialogLauncher>();
		launcher.dialogBg = Mesh("Background", root.transform).gameObject;
		launcher.music = Sound(Obj("Music", root.transform), "story_music", 60f);
		launcher.dialogs = new CowDialog[8];
		for (int s = 0; s < 8; s++)
		{
			GameObject story = Obj("Dialog" + (s + 1), root.transform);
			story.AddComponent<Animation>();
			launcher.dialogs[s] = story.AddComponent<CowDialog>();
			launcher.dialogs[s].cow = (COW_ID)(s + 1);
			foreach (int w in storyWindows[s])
			{
				Transform window = Mesh("window_cow0" + w, story.transform, true, 15f).transform;
				Mesh("cow", window);
				Transform icons = Mesh("icon_base", window, false).transform;
				foreach (string icon in new[] { "icon_admiration", "icon_question", "icon_blob" }) Mesh(icon, icons, false);
			}
			TextDialogs typing = Text3D("Text", story.transform).gameObject.AddComponent<TextDialogs>();
			typing.numStage = s + 1;
			typing.numDialogs = storyLines[s];
			Next(story.transform);
			story.SetActiveRecursively(false);
		}
	}

	static readonly string[] creditLines = {
		"CREDITS", "CREDITS_PROGRAMMING", "CREDITS_PROGRAMMING_NAMES", "CREDITS_DESINGCOWS", "CREDITS_DESINGCOWS_NAMES",
		"CREDITS_DESING_COW_HOME", "CREDITS_DESING_COW_HOME_NAMES", "CREDITS_GAME_DESING_AND_MODELING",
		"CREDITS_GAME_DESING_AND_MODELING_NAMES", "CREDITS_MUSIC", "CREDITS_MUSIC_NAMES", "CREDITS_COPY" };

	static void Credits()
	{
		MainCamera(new Vector3(0f, 0f, -10f), 60f);
		GameObject root = Obj("Credits", null);
		root.AddComponent<Animation>();
		CreditsCows credits = root.AddComponent<CreditsCows>();
		for (int i = 1; i <= 9; i++)
		{
			Mesh("credits_cow0" + i, root.transform, true, 25f);
			Mesh("credits_cow0" + i + "s", root.transform, true, 25f);
		}
		credits.creditsScroll = Obj("Scroll", root.transform, 0f, -4f, 11.3f);
		credits.creditsScroll.AddComponent<Animation>();
		credits.creditsText = new CreditsTextData[creditLines.Length];
		for (int i = 0; i < creditLines.Length; i++)
		{
			credits.creditsText[i] = new CreditsTextData {
				textMesh = Text3D("Line" + (i + 1), credits.creditsScroll.transform).gameObject, message = creditLines[i],
				pos = -1.2f * i, size = i == 0 ? 0.2f : 0.1f, color = i % 2 == 1 ? Color.yellow : Color.white };
		}
		credits.music = Sound(Obj("Music", root.transform), "credits_music", 60f);
		credits.backButton = Button(Gui("GUI").transform, "Back", Tex("back", 120, 80), ANCHOR.BOTTOMLEFT, 80f, 60f);
	}
}
