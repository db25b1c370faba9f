/*
 * Drives the main menu, scene 0, through TestEnv command strings. "show" prints the screen: gui
 * names with their text, texture names in brackets, and logged sounds, links and banners. The
 * tests treat Open(n, true) as a restart that keeps the stored profile. Covered here are profile
 * creation, the music and sound toggles, the reset and exit dialogs, the taps on the cow and the
 * bell, tilt gravity, scene changes, the loading screen, the ad banner, and the Spanish text
 * chosen from the machine's locale.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartMakesTheDefaultProfileAndALaterStartLoadsIt()
	{
		TestEnv.Open(0);
		string screen = TestEnv.Do("show");
		Assert.Contains("gui PlayText \"Play\"", screen);
		Assert.Contains("gui Credits \"Credits\"", screen);
		// Bracketed names are the texture currently shown, so a toggle is checked by its texture.
		Assert.Contains("[music_on]", screen);

		TestEnv.Do("tap Music");
		// Reopening with the profile kept shows that the music setting was saved.
		TestEnv.Open(0, true);
		Assert.Contains("[music_off]", TestEnv.Do("show"));
		Assert.False(ApplicationPrefs.Music);
	}

	[Fact]
	public void MusicAndSoundButtonsFlipTheSettingSwapTexturesAndMuteTheListener()
	{
		TestEnv.Open(0);
		// Music off pauses the listener at volume 0. With sound off and music on it stays paused;
		// only with both on does it run at volume 1.
		TestEnv.Do("tap Music");
		Assert.False(ApplicationPrefs.Music);
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);
		TestEnv.Do("tap Sound", "tap Music");
		Assert.True(ApplicationPrefs.Music);
		Assert.False(ApplicationPrefs.Sound);
		Assert.True(AudioListener.pause);
		string screen = TestEnv.Do("show");
		Assert.Contains("[music_on]", screen);
		Assert.Contains("[sound_off]", screen);
		TestEnv.Do("tap Sound");
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void ResetAsksFirstNoClosesAndYesWipesTheProfile()
	{
		TestEnv.Open(0);
		ApplicationPrefs.Money = 500;
		string screen = TestEnv.Do("tap Reset", "show");
		Assert.Contains("gui NewGameText \"Start again?", screen);
		Assert.Contains("gui NewGame \"New game\"", screen);
		Assert.DoesNotContain("gui ExitText", screen);
		// While the reset dialog is open, tapping Play changes no scene.
		TestEnv.Do("tap Play", "wait 0.1");
		Assert.Equal(new[] { 0 }, Engine.OpenScenes);

		// Button2 closes the dialog and keeps the money. Button1 wipes it both in memory and in
		// the stored prefs.
		screen = TestEnv.Do("tap Button2", "show");
		Assert.DoesNotContain("NewGameText", screen);
		Assert.Equal(500, ApplicationPrefs.Money);

		TestEnv.Do("tap Reset", "tap Button1");
		Assert.Equal(0, ApplicationPrefs.Money);
		Assert.Equal(0, PlayerPrefs.GetInt(ApplicationPrefs.KEY_MONEY));
		Assert.DoesNotContain("NewGameText", TestEnv.Do("show"));
	}

	[Fact]
	public void EscapeOpensTheExitDialogAndYesQuits()
	{
		TestEnv.Open(0);
		// Escape opens the exit dialog, not the reset one, and its Button1 asks the engine to
		// quit.
		string screen = TestEnv.Do("key Escape", "show");
		Assert.Contains("gui ExitText \"Do you want to leave the game?\"", screen);
		Assert.Contains("gui Yes \"Yes\"", screen);
		Assert.DoesNotContain("NewGameText", screen);
		TestEnv.Do("tap Button1");
		Assert.True(Engine.QuitRequested);
		Assert.Contains("quit", Engine.Log);
	}

	[Fact]
	public void TapsOnTheCowAndTheBellSoundOnlyWithSoundOnAndTiltSetsGravity()
	{
		TestEnv.Open(0);
		Rigidbody bell = TestEnv.Find<Rigidbody>("Bell");
		// The cow sits at screen (300, 300) and the bell at (750, 450). Tapping the bell spins it,
		// and it keeps turning after the wait.
		string log = TestEnv.Do("tap 300 300", "tap 750 450", "show");
		Assert.Contains("sound: Moo moo", log);
		Assert.Contains("sound: Cowbell cowbell", log);
		Assert.True(Math.Abs(bell.angularVelocity.z) > 1f);
		Quaternion before = bell.transform.rotation;
		TestEnv.Do("wait 0.5");
		Assert.NotEqual(before.z, bell.transform.rotation.z);

		ApplicationPrefs.Sound = false;
		TestEnv.Open(0, true);
		bell = TestEnv.Find<Rigidbody>("Bell");
		// With sound off, neither tap plays a sound and the bell gets no spin.
		Assert.DoesNotContain("sound:", TestEnv.Do("tap 300 300", "tap 750 450", "show"));
		Assert.Equal(0f, bell.angularVelocity.z);

		Rigidbody cow = TestEnv.Find<Rigidbody>("Cow");
		TestEnv.Do("tilt 0.2 0.6", "wait 1");
		// Tilt (0.2, 0.6) gives gravity (0.6, 0.2, 0)·90.81: the second tilt value drives x.
		Assert.Equal(new Vector3(0.6f, 0.2f, 0f) * 90.81f, Physics.gravity);
		Assert.True(Math.Abs(cow.transform.rotation.z) > 0.05f);
	}

	[Fact]
	public void ShareOpensTheStoreLinkAndTheOtherButtonsOpenTheirScenes()
	{
		TestEnv.Open(0);
		// Share logs a store link, and Credits opens scene 7.
		Assert.Contains("url: market://details?id=", TestEnv.Do("tap Share", "show"));
		TestEnv.Do("tap Credits");
		Assert.Equal(new[] { 7 }, Engine.OpenScenes);

		TestEnv.Open(0, true);
		// Intro sets its flag and sends the loader to scene 9. Tutorial goes through the loading
		// scene 1 and reaches scene 8 after 1.2 s.
		TestEnv.Do("tap Intro");
		Assert.True(IntroDialog.fromIntroButton);
		Assert.Equal(9, LoaderScript.scene);
		TestEnv.Open(0, true);
		TestEnv.Do("tap Tutorial");
		Assert.True(TutorialDialog.fromTutorialButton);
		Assert.Equal(new[] { 1 }, Engine.OpenScenes);
		TestEnv.Do("wait 1.2");
		Assert.Equal(new[] { 8 }, Engine.OpenScenes);
	}

	[Fact]
	public void LoadingScreenShowsTheProgressThenOpensTheIntroFirstAndTheGameLater()
	{
		TestEnv.Open(0);
		string screen = TestEnv.Do("tap Play", "wait 0.3", "show");
		// The loading scene prints its progress as a percentage with one decimal. The first Play
		// goes to the intro, scene 9, and once a round has been played it goes to the game, scene
		// 2.
		Assert.Matches("scene 1\\n  gui LoadingText \"Loading \\d+[.,]\\d%\"", screen);
		TestEnv.Do("wait 1");
		Assert.Equal(new[] { 9 }, Engine.OpenScenes);

		ApplicationPrefs.TotalRounds = 1;
		TestEnv.Open(0, true);
		TestEnv.Do("tap Play", "wait 1.2");
		Assert.Equal(new[] { 2 }, Engine.OpenScenes);
		Assert.Equal(9, LoaderScript.lastScene);

		// Loading the menu from the game records 2 as the scene left.
		LoaderScript.LoadLevel(0, false);
		TestEnv.Do("wait 0.1");
		Assert.Equal(new[] { 0 }, Engine.OpenScenes);
		Assert.Equal(2, LoaderScript.lastScene);
	}

	[Fact]
	public void TheAdBannerShowsUnlessAdsAreDisabledAndAMenuAgainReplacesIt()
	{
		TestEnv.Open(0);
		Assert.Contains("ad banner: shown", TestEnv.Do("show"));
		// Going to Credits and back removes the banner before showing a new one. With ads
		// disabled, no banner is logged.
		Assert.Contains("ad banner: removed\n  ad banner: shown", TestEnv.Do("tap Credits", "tap Back", "show"));
		ApplicationPrefs.DisableAD = true;
		TestEnv.Open(0, true);
		Assert.DoesNotContain("ad banner", TestEnv.Do("show"));
	}

	[Fact]
	public void OnASpanishMachineTheMenuIsInSpanish()
	{
		// Runs the built player as a child process with a Spanish locale and a new prefs file,
		// whose path comes from TestEnv.Fresh. The commands go in on stdin, and the printed screen
		// is read back.
		string dll = typeof(Program).Assembly.Location;
		ProcessStartInfo p = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
		p.Environment["LANG"] = p.Environment["LC_ALL"] = "es_ES.UTF-8";
		p.Environment["PLAYERPREFS_FILE"] = TestEnv.Fresh();
		using (Process player = Process.Start(p))
		{
			player.StandardInput.Write("key Escape\nshow\nquit\n");
			player.StandardInput.Close();
			string screen = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Assert.Contains("gui PlayText \"Jugar\"", screen);
			Assert.Contains("gui ExitText \"¿Quieres salir del juego?\"", screen);
			Assert.Contains("gui Yes \"Sí\"", screen);
		}
	}
}
