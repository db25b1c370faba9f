// Stand-in for the Unity player: scene 0, the main menu, and scene 1, the loading screen.
// In the menu the cow hangs around screen point (300, 300) and the bell around (750, 450).
using UnityEngine;

static partial class Scenes
{
	static void MainMenu()
	{
		MainCamera(new Vector3(0f, 0f, -10f), 60f);
		GameObject menu = Obj("Menu", null);
		MainMenuScript mm = menu.AddComponent<MainMenuScript>();
		mm.music = Sound(Obj("Music", menu.transform), "menu_music", 60f);
		mm.cowbell = Sound(Obj("Cowbell", menu.transform), "cowbell", 2f);
		mm.cowmoo = Sound(Obj("Moo", menu.transform), "moo", 1.5f);
		mm.musicTex = new[] { Tex("music_off", 80, 80), Tex("music_off_pressed", 80, 80), Tex("music_on", 80, 80), Tex("music_on_pressed", 80, 80) };
		mm.sfxTex = new[] { Tex("sound_off", 80, 80), Tex("sound_off_pressed", 80, 80), Tex("sound_on", 80, 80), Tex("sound_on_pressed", 80, 80) };

		Rigidbody cow = HangingBody("Cow", null, new Vector3(-3.2f, -1.3f, 0f), new Vector3(3f, 2f, 1f), LayerMask.NameToLayer("cow"));
		Rigidbody bell = HangingBody("Bell", null, new Vector3(3.6f, 1f, 0f), new Vector3(1.5f, 1.5f, 1f), 0);
		GameObject clapperObject = Obj("Clapper", bell.transform, 0f, -0.5f, 0f);
		Rigidbody clapper = clapperObject.AddComponent<Rigidbody>();
		clapper.mass = 0.1f;
		clapperObject.AddComponent<HingeJoint>().connectedBody = bell;
		mm.bodies = new[] { cow, bell, clapper };
		Obj("Sun", null, 0f, 4f, 2f).AddComponent<RotateScript>().rotationAxis = RotateScript.AXIS.Z;

		AdScript ad = Obj("Ad", null).AddComponent<AdScript>();
		ad.size = AdScript.GAD_SIZE.ADMOB_320x50;
		ad.anchor = ANCHOR.TOP;

		Transform gui = Gui("GUI").transform;
		mm.gwPlay = Button(gui, "Play", Tex("button_play", 256, 96), ANCHOR.CENTER, 0f, -60f, true, Tex("button_play_pressed", 256, 96));
		mm.gwPlayText = Label(gui, "PlayText", "", ANCHOR.CENTER, 0f, -60f);
		mm.gwMusic = Button(gui, "Music", null, ANCHOR.BOTTOMLEFT, 60f, 60f);
		mm.gwSfx = Button(gui, "Sound", null, ANCHOR.BOTTOMLEFT, 160f, 60f);
		mm.gwShare = Button(gui, "Share", Tex("share", 80, 80), ANCHOR.BOTTOMRIGHT, -60f, 60f);
		mm.gwIntro = Button(gui, "Intro", Tex("intro", 80, 80), ANCHOR.TOPLEFT, 60f, -60f);
		mm.gwTutorial = Button(gui, "Tutorial", Tex("tutorial", 80, 80), ANCHOR.TOPLEFT, 160f, -60f);
		mm.gwReset = Button(gui, "Reset", Tex("reset", 80, 80), ANCHOR.TOPRIGHT, -60f, -60f);
		mm.gwCredits = Label(gui, "Credits", "", ANCHOR.BOTTOM, 0f, 40f, true);

		Transform dialog = Obj("Dialog", gui).transform;
		Button(dialog, "DialogBackground", Tex("dialog", 600, 300), ANCHOR.CENTER, 0f, 0f, false);
		mm.gwExitGame = Label(dialog, "ExitText", "", ANCHOR.CENTER, 0f, 60f);
		mm.gwNewGameText = Label(dialog, "NewGameText", "", ANCHOR.CENTER, 0f, 60f);
		mm.gwButton1 = Button(dialog, "Button1", Tex("dialog_button", 200, 80), ANCHOR.CENTER, -130f, -60f);
		mm.gwButton2 = Button(dialog, "Button2", Tex("dialog_button", 200, 80), ANCHOR.CENTER, 130f, -60f);
		mm.gwYes = Label(dialog, "Yes", "", ANCHOR.CENTER, -130f, -60f);
		mm.gwNewGame = Label(dialog, "NewGame", "", ANCHOR.CENTER, -130f, -60f);
		mm.gwNo = Label(dialog, "No", "", ANCHOR.CENTER, 130f, -60f);
		mm.gwCancel = Label(dialog, "Cancel", "", ANCHOR.CENTER, 130f, -60f);
	}

	static void Loading()
	{
		MainCamera(new Vector3(0f, 0f, -10f), 60f);
		GUIManager gui = Gui("GUI");
		LoaderScript loader = gui.gameObject.AddComponent<LoaderScript>();
		loader.loadText = Label(gui.transform, "LoadingText", "", ANCHOR.CENTER, 0f, 0f);
	}
}
