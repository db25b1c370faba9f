/*
 * Plays the intro, the tutorial, the cow stories and the final story over a round's stats, and the
 * credits, checking texts, scene changes and object transforms and materials. The asserted scene
 * numbers are 9 for the intro, 8 for the tutorial, 2 for the game, 6 and 10 for the stories over
 * it, 7 for the credits and 0 for the menu. TapThrough advances any dialog by tapping only when
 * the "next" marker is shown. The last test builds text components by hand to check typing and
 * line breaks.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
	/// <summary>
	/// Returns null when no live TextMesh sits on an object named "Text".
	/// </summary>
	static string Text()
	{
		TextMesh t = TestEnv.Find<TextMesh>("Text");
		return t == null ? null : t.text;
	}

	/// <summary>Taps whenever a line waits for one, until the dialog is over.</summary>
	static void TapThrough(System.Func<bool> over)
	{
		// At most 400 steps, so a dialog that never ends fails at the assert instead of looping
		// forever.
		for (int i = 0; i < 400 && !over(); i++)
		{
			// A visible "next" marker means the line is fully typed and waits for a tap.
			bool waiting = Engine.All<TextMesh>().Exists(t => t.gameObject.name == "next" && t.renderer.enabled);
			TestEnv.Do(waiting ? "tap 512 500" : "wait 0.1");
		}
		Assert.True(over());
	}

	[Fact]
	public void TheIntroWaitsForATapAfterEachLineAndEndsInTheTutorialOnTheFirstPlay()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		TestEnv.Open(9, true);
		Assert.Contains("gui Skip \"Skip\"", TestEnv.Do("wait 3.5", "show"));
		string line = Text();
		Assert.StartsWith("On a quiet farm", line);
		Assert.True(TestEnv.Find<TextMesh>("next").renderer.enabled);
		// Do returns an empty dump for a wait, so this equality shows that the line stays
		// unchanged without a tap.
		Assert.Equal(line, TestEnv.Do("wait 2") + Text());
		TestEnv.Do("tap 512 500", "wait 3.5");
		Assert.StartsWith("Every day she watched", Text());
		// A fresh profile has played no rounds, so the intro ends in the tutorial.
		TapThrough(() => LoaderScript.scene == 8);
		TestEnv.Do("wait 1.2");
		// After the transition, scene 8 is the only open scene.
		Assert.Equal(new[] { 8 }, Engine.OpenScenes);
	}

	[Fact]
	public void SkipEndsTheIntroInTheGameAfterARoundAndInTheMenuFromItsButton()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		// With one round played, skipping the intro goes straight to the game.
		ApplicationPrefs.TotalRounds = 1;
		TestEnv.Open(9, true);
		TestEnv.Do("wait 0.5", "tap Skip");
		Assert.Equal(2, LoaderScript.scene);
		// With the intro opened from its button, Skip returns to the menu and clears the flag.
		IntroDialog.fromIntroButton = true;
		TestEnv.Open(9, true);
		TestEnv.Do("wait 0.5", "tap Skip");
		Assert.Equal(0, LoaderScript.scene);
		Assert.False(IntroDialog.fromIntroButton);
	}

	[Fact]
	public void TheTutorialShowsTheHandAndItsTextsAndEndsInTheGameOrTheMenu()
	{
		// No profile is kept, so the tutorial runs on a fresh profile.
		TestEnv.Open(8);
		string screen = TestEnv.Do("wait 2.3", "show");
		Assert.Contains("text Title: \"How to play\"", screen);
		Assert.Contains("text Text: \"Touch the cow and hold it.\"", screen);
		Transform hand = TestEnv.Find<Transform>("hand");
		// The hand's pose and visible click sprite are checked at 2.3 seconds.
		Assert.Equal(new Vector3(0.33f, -0.28f, -0.88f), hand.localPosition);
		Assert.Equal(1f, TestEnv.Find<MeshRenderer>("hand01").material.color.a);
		Assert.True(TestEnv.Find<MeshRenderer>("hand_click01").enabled);
		TapThrough(() => LoaderScript.scene == 2);

		// Opened from its button, the tutorial's Skip returns to the menu and clears the flag.
		TutorialDialog.fromTutorialButton = true;
		TestEnv.Open(8, true);
		TestEnv.Do("wait 0.5", "tap Skip");
		Assert.Equal(0, LoaderScript.scene);
		Assert.False(TutorialDialog.fromTutorialButton);
	}

	/// <summary>A round in scene 2 whose end finds these cows unlocked and this many stories played.</summary>
	static StatsScript RoundThatUnlocks(COW_ID unlocked, COW_ID played)
	{
		// The unlock and the played cow are set while the cow is in flight, so the round's end
		// sees them.
		TestEnv.Open(2);
		TestEnv.Throw("drag 512 201 762 301 0.2");
		ApplicationPrefs.UnblockedCow = unlocked;
		CowDialog.playCow = played;
		TestEnv.UntilLanded();
		StatsScript stats = TestEnv.Find<StatsScript>("GUIStats(Clone)");
		// initPause being true means the stats are held while the story plays.
		Assert.True(stats.initPause);
		return stats;
	}

	[Fact]
	public void EachUnlockedCowsStoryPlaysOverTheStatsThenTheStatsGoOn()
	{
		StatsScript stats = RoundThatUnlocks(COW_ID.VIKING_COW, COW_ID.SIMPLE_COW);
		string screen = TestEnv.Do("wait 3.5", "show");
		// The story scene opens on top of the game scene, not in its place.
		Assert.Equal(new[] { 2, 6 }, Engine.OpenScenes);
		Assert.Contains("text Text: \"Who dares to fly over my bridge?\"", screen);
		Assert.Contains("sound: Music story_music", screen);
		Assert.DoesNotContain("gui Play [", screen);
		Assert.NotNull(TestEnv.Find<CowDialog>("Dialog1"));
		Assert.Null(TestEnv.Find<CowDialog>("Dialog2"));
		// The speaking cow's window moves left, grows to 1.2 and turns yellow; the other window
		// stays on the right.
		Transform speaker = TestEnv.Find<Transform>("window_cow02"), other = TestEnv.Find<Transform>("window_cow01");
		Assert.Equal(new Vector3(3.8f, 1f, 0f), other.localPosition);
		Assert.Equal(new Vector3(-3.8f, 1f, 0f), speaker.localPosition);
		Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), speaker.localScale);
		Assert.Equal(new Color(1f, 1f, 0f, 1f), speaker.gameObject.renderer.material.color);
		Assert.Equal(0.3333f, speaker.Find("cow").gameObject.renderer.material.mainTextureOffset.x);
		Assert.True(speaker.Find("icon_base/icon_admiration").gameObject.renderer.enabled);
		Assert.False(speaker.Find("icon_base/icon_question").gameObject.renderer.enabled);
		// The first dialog is over once a third scene is open, which brings Dialog2.
		TapThrough(() => Engine.OpenScenes.Count == 3);
		Assert.Contains("text Text: \"Ho! Who sails the sky without a ship?\"", TestEnv.Do("wait 4", "show"));
		Assert.NotNull(TestEnv.Find<CowDialog>("Dialog2"));
		TapThrough(() => !stats.initPause);
		// After the stories, playCow has advanced to the unlocked cow.
		Assert.Equal(COW_ID.VIKING_COW, CowDialog.playCow);
		Assert.Contains("gui Play [button_play]", TestEnv.Do("show"));
	}

	[Fact]
	public void AfterTheEighthStoryTheFinalStoryPlaysOverTheStats()
	{
		StatsScript stats = RoundThatUnlocks((COW_ID)9, COW_ID.FAST_COW);
		string screen = TestEnv.Do("wait 3.5", "show");
		Assert.Equal(new[] { 2, 6, 10 }, Engine.OpenScenes);
		// The final story hides the background and has no Skip.
		Assert.False(TestEnv.Find<MeshRenderer>("Background").enabled);
		Assert.Contains("text Text: \"Nine cows, one big dream. \"", screen);
		Assert.DoesNotContain("gui Skip", screen);
		TapThrough(() => !stats.initPause);
		Assert.Contains("gui Play [button_play]", TestEnv.Do("show"));
	}

	[Fact]
	public void TheCreditsFlyTheCowsLockedOnesAsTheirVariantsScrollTheTextsAndGoBack()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		// Cows past TROLL_COW are still locked.
		ApplicationPrefs.UnblockedCow = COW_ID.TROLL_COW;
		TestEnv.Open(7, true);
		string screen = TestEnv.Do("show");
		Assert.Contains("text Line1: \"Credits\"", screen);
		Assert.Contains("text Line3: \"Games graphics and media\"", screen);
		Transform scroll = TestEnv.Find<Transform>("Scroll");
		float y = scroll.localPosition.y;
		Transform[] flown = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The names are credits_cow01, credits_cow02 and credits_cow03s; the third is the "s"
			// variant because cow 3 is locked.
			string name = "credits_cow0" + (i + 1) + (i < 2 ? "" : "s");
			flown[i] = TestEnv.Find<Transform>(name);
			// Waits up to 6 seconds for each cow to cross x 24.
			for (int k = 0; k < 60 && flown[i].localPosition.x > 24f; k++) TestEnv.Do("wait 0.1");
			Assert.True(flown[i].localPosition.x < 24f, name);
			// Every cow that flew before rests at x -25.
			for (int j = 0; j < i; j++) Assert.Equal(-25f, flown[j].localPosition.x);
		}
		// Cows that never flew stay at x 25.
		Assert.Equal(25f, TestEnv.Find<Transform>("credits_cow03").localPosition.x);
		Assert.Equal(25f, TestEnv.Find<Transform>("credits_cow02s").localPosition.x);
		// The text scroll has moved up.
		Assert.True(scroll.localPosition.y > y);
		TestEnv.Do("tap Back");
		Assert.Equal(new[] { 0 }, Engine.OpenScenes);
	}

	[Fact]
	public void TextsAreTypedACharacterAStepAndBrokenAfterTheWordThatPassesTheirWidth()
	{
		TestEnv.Fresh();
		GameObject intro = new GameObject("intro");
		intro.AddComponent<TextMesh>();
		TextIntro introText = intro.AddComponent<TextIntro>();
		introText.numDialogs = 5;
		introText.messageNameBase = "INTRO";
		GameObject story = new GameObject("story");
		story.AddComponent<TextMesh>();
		TextDialogs storyText = story.AddComponent<TextDialogs>();
		storyText.numStage = 5;
		storyText.numDialogs = 11;
		GameObject tutorial = new GameObject("tutorial");
		tutorial.AddComponent<TextMesh>();
		TextTutorial tutorialText = tutorial.AddComponent<TextTutorial>();
		tutorialText.numDialogs = 5;
		// One short step runs before the dialog numbers are set.
		TestEnv.Do("wait 0.02");
		introText.numDialog = storyText.numDialog = 1;
		tutorialText.numDialog = 3;
		TestEnv.Do("wait 0.1");
		// After 0.1 seconds only part of the line is typed.
		Assert.Equal("On a ", intro.GetComponent<TextMesh>().text);
		TestEnv.Do("wait 2");
		// The break comes after the word "very", the one that passes the width.
		Assert.Equal("On a quiet farm lived a very\nbored cow.", intro.GetComponent<TextMesh>().text);
		Assert.Equal("A cow from the farm, in my enchanted forest?\n", story.GetComponent<TextMesh>().text);
		Assert.Equal("Swing it in circles to throw it harder.\n", tutorial.GetComponent<TextMesh>().text);
		// Dialog 0 empties the text.
		introText.numDialog = 0;
		TestEnv.Do("wait 0.04");
		Assert.Equal("", intro.GetComponent<TextMesh>().text);
	}
}
