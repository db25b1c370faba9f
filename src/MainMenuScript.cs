/*
 * Runs the main menu scene: it wires each menu GUIWrapper to a small OnGUITapListener class, shows
 * localized labels and keeps the music and sound toggles in step with ApplicationPrefs and the
 * AudioListener. It also runs a toy physics scene whose gravity follows device tilt, with rigid
 * bodies that can be tapped to play moo and cowbell sounds. One yes/no dialog serves both the exit
 * and reset prompts. The static currentDialogMessage records which prompt is open, and YesButton
 * reads it to choose between quitting and creating a fresh profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main Menu script
/// </summary>
public class MainMenuScript : MonoBehaviour
{
  /// <summary>
  /// Says which prompt the shared dialog is showing: MESSAGE.EXIT after Escape, or
  /// MESSAGE.NEWGAME_TEXT after Reset.
  /// </summary>
  private static MESSAGE currentDialogMessage;

  public class PlayButton : OnGUITapListener
  {
    private MainMenuScript mms;

    public PlayButton(MainMenuScript _mms)
    {
      mms = _mms;
    }

    /// <summary>
    /// When ApplicationPrefs.TotalRounds is zero this loads level 9, the same level IntroButton
    /// loads; otherwise it loads level 2.
    /// </summary>
    public void onClickButton(GUIWrapper button)
    {
      if (ApplicationPrefs.TotalRounds == 0)
      {
        LoaderScript.LoadLevel(9, true);
      }
      else
      {
        LoaderScript.LoadLevel(2, true);
      }
    }
  }

  public class MusicButton : OnGUITapListener
  {
    private MainMenuScript mms;

    public MusicButton(MainMenuScript _mms)
    {
      mms = _mms;
    }

    public void onClickButton(GUIWrapper button)
    {
      // The texture choice below needs musicTex in this layout: indexes 0 and 1 hold the off look
      // and indexes 2 and 3 hold the on look, as primary and secondary.
      ApplicationPrefs.Music = !ApplicationPrefs.Music;

      if (ApplicationPrefs.Music)
      {
        button.primaryTexture = mms.musicTex[2];
        button.secondaryTexture = mms.musicTex[3];
      }
      else
      {
        button.primaryTexture = mms.musicTex[0];
        button.secondaryTexture = mms.musicTex[1];
      }

      // The listener is paused whenever either music or sound is off, so turning music off also
      // silences the effects. The volume is set to 0 while paused and to 1 otherwise.
      AudioListener.pause = (!ApplicationPrefs.Music) || (!ApplicationPrefs.Sound);
      AudioListener.volume = (!AudioListener.pause) ? 1f : 0f;
    }
  }

  public class SfxButton : OnGUITapListener
  {
    private MainMenuScript mms;

    public SfxButton(MainMenuScript _mms)
    {
      mms = _mms;
    }

    public void onClickButton(GUIWrapper button)
    {
      ApplicationPrefs.Sound = !ApplicationPrefs.Sound;

      if (ApplicationPrefs.Sound)
      {
        button.primaryTexture = mms.sfxTex[2];
        button.secondaryTexture = mms.sfxTex[3];
      }
      else
      {
        button.primaryTexture = mms.sfxTex[0];
        button.secondaryTexture = mms.sfxTex[1];
      }

      AudioListener.pause = (!ApplicationPrefs.Music) || (!ApplicationPrefs.Sound);
      AudioListener.volume = (!AudioListener.pause) ? 1f : 0f;
    }
  }

  public class CreditsButton : OnGUITapListener
  {
    public void onClickButton(GUIWrapper button)
    {
      Application.LoadLevel(7);
    }
  }

  public class ShareButton : OnGUITapListener
  {
    public void onClickButton(GUIWrapper button)
    {
      Application.OpenURL("market://details?id=com.brilevan.wackycows");
    }
  }

  public class IntroButton : OnGUITapListener
  {
    public void onClickButton(GUIWrapper button)
    {
      // The static flag is set before the load so that it is already in place when level 9 starts.
      IntroDialog.fromIntroButton = true;
      LoaderScript.LoadLevel(9, true);
    }
  }

  public class TutorialButton : OnGUITapListener
  {
    public void onClickButton(GUIWrapper button)
    {
      TutorialDialog.fromTutorialButton = true;
      LoaderScript.LoadLevel(8, true);
    }
  }

  public class ResetButton : OnGUITapListener
  {
    private MainMenuScript mms;

    public ResetButton(MainMenuScript _mms)
    {
      mms = _mms;
    }

    public void onClickButton(GUIWrapper button)
    {
      // Opens the dialog in its new-game form by hiding the exit prompt's widgets.
      GUIManager.GUIDialog = true;
      mms.setResetText();
    }
  }

  public class YesButton : OnGUITapListener
  {
    private MainMenuScript mms;

    public YesButton(MainMenuScript _mms)
    {
      mms = _mms;
    }

    /// <summary>
    /// Closes the dialog first. Any prompt other than EXIT is treated as the reset prompt and
    /// replaces the profile with one named "Default".
    /// </summary>
    public void onClickButton(GUIWrapper button)
    {
      GUIManager.GUIDialog = false;
      if (currentDialogMessage == MESSAGE.EXIT)
      {
        mms.StartCoroutine(mms.ExitCoroutine());
      }
      else
      {
        ApplicationPrefs.createProfile("Default");
      }
    }
  }

  public class NoButton : OnGUITapListener
  {
    public void onClickButton(GUIWrapper button)
    {
      GUIManager.GUIDialog = false;
    }
  }

  /// <summary>
  /// Quits the application, then yields once.
  /// </summary>
  private IEnumerator ExitCoroutine()
  {
    Application.Quit();
    yield return null;
  }

  public GUIWrapper gwPlay;
  public GUIWrapper gwPlayText;
  public GUIWrapper gwMusic;
  public GUIWrapper gwSfx;
  public GUIWrapper gwShare;
  public GUIWrapper gwIntro;
  public GUIWrapper gwTutorial;
  public GUIWrapper gwCredits;
  public GUIWrapper gwReset;
  public GUIWrapper gwExitGame;
  public GUIWrapper gwYes;
  public GUIWrapper gwNo;
  public GUIWrapper gwNewGameText;
  public GUIWrapper gwNewGame;
  public GUIWrapper gwCancel;
  public GUIWrapper gwButton1;
  public GUIWrapper gwButton2;

  /// <summary>
  /// Each array needs at least four textures, laid out as described in the toggle handlers.
  /// </summary>
  public Texture2D[] musicTex;
  public Texture2D[] sfxTex;

  /// <summary>
  /// Needs at least three entries: bodies[1] is spun when the bell is tapped and bodies[2] is
  /// watched for clang sounds.
  /// </summary>
  public Rigidbody[] bodies;

  /// <summary>
  /// Holds the z angular velocity of bodies[2] from the previous Update, so that each frame can
  /// measure the change.
  /// </summary>
  private float vAngBell;
  public AudioSource music;

  public AudioSource cowbell;
  public AudioSource cowmoo;

  private int cowLayer;
  private int bellLayer;

  private const float GRAVITY = 90.81f;
  private const float BODIESFRICTION = 0.1f;

  void Awake()
  {
    Application.targetFrameRate = 60;
    StaticData.iniStaticData();
    Debug.Log("Total Memory:" + System.GC.GetTotalMemory(false));
  }

  // Use this for initialization
  void Start()
  {
    cowLayer = LayerMask.NameToLayer("cow");
    // Layer 0 is Unity's Default layer, so in the raycast any Default-layer collider counts as the
    // bell.
    bellLayer = 0;

    gwPlayText.SetText = Messages.localize(MESSAGE.START);

    gwPlay.listener = new PlayButton(this);
    gwMusic.listener = new MusicButton(this);

    // SetTexture shows the matching texture right away, before any tap.
    if (ApplicationPrefs.Music)
    {
      gwMusic.primaryTexture = musicTex[2];
      gwMusic.secondaryTexture = musicTex[3];
      gwMusic.SetTexture = musicTex[2];
    }
    else
    {
      gwMusic.primaryTexture = musicTex[0];
      gwMusic.secondaryTexture = musicTex[1];
      gwMusic.SetTexture = musicTex[0];
    }

    gwSfx.listener = new SfxButton(this);

    if (ApplicationPrefs.Sound)
    {
      gwSfx.primaryTexture = sfxTex[2];
      gwSfx.secondaryTexture = sfxTex[3];
      gwSfx.SetTexture = sfxTex[2];
    }
    else
    {
      gwSfx.primaryTexture = sfxTex[0];
      gwSfx.secondaryTexture = sfxTex[1];
      gwSfx.SetTexture = sfxTex[0];
    }

    gwShare.listener = new ShareButton();

    gwIntro.listener = new IntroButton();
    gwTutorial.listener = new TutorialButton();

    gwCredits.listener = new CreditsButton();
    gwCredits.SetText = Messages.localize(MESSAGE.CREDITS_BUTTON);

    gwReset.listener = new ResetButton(this);

    gwExitGame.SetText = Messages.localize(MESSAGE.EXIT);
    gwYes.SetText = Messages.localize(MESSAGE.YES);
    gwNo.SetText = Messages.localize(MESSAGE.NO);
    gwNewGameText.SetText = Messages.localize(MESSAGE.NEWGAME_TEXT);
    gwNewGame.SetText = Messages.localize(MESSAGE.NEWGAME);
    gwCancel.SetText = Messages.localize(MESSAGE.CANCEL);
    gwButton1.listener = new YesButton(this);
    gwButton2.listener = new NoButton();

    // Music starts only when both toggles are on, matching the pause rule in the toggle handlers.
    if (ApplicationPrefs.Sound && ApplicationPrefs.Music)
    {
      music.Play();
    }
    vAngBell = 0;
  }

  /// <summary>
  /// Switches the shared dialog to the exit prompt by hiding the new-game widgets; setResetText
  /// does the reverse.
  /// </summary>
  private void setExitText()
  {
    currentDialogMessage = MESSAGE.EXIT;
    gwNewGameText.Visible = false;
    gwNewGame.Visible = false;
    gwCancel.Visible = false;
  }

  private void setResetText()
  {
    currentDialogMessage = MESSAGE.NEWGAME_TEXT;
    gwExitGame.Visible = false;
    gwYes.Visible = false;
    gwNo.Visible = false;
  }

  void FixedUpdate()
  {
    if (Application.isEditor)
    {
      Physics.gravity = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0) * GRAVITY;
    }
    else
    {
      // On a device, acceleration y drives world x and acceleration x drives world y, both scaled
      // by GRAVITY. In the editor the input axes stand in for tilt.
      Physics.gravity = new Vector3(Input.acceleration.y, Input.acceleration.x, 0) * GRAVITY;
    }

    foreach (Rigidbody r in bodies)
    {
      float vAng = r.angularVelocity.z;
      // Applies a torque against each body's z spin, at 0.1 times its angular velocity, so
      // spinning dies down over time.
      r.AddTorque(Vector3.forward * vAng * -BODIESFRICTION);
    }

    if (ApplicationPrefs.Sound)
    {
      bool pressed = false;
      Vector3 pos = Vector3.zero;
      float deltaTime;
      StaticData.getScreenInput(out pressed, out pos, out deltaTime);

      Ray ray = Camera.main.ScreenPointToRay(pos);
      RaycastHit hit;
      if (!GUIManager.GUIDialog)
      {
        // Taps are ignored while the dialog is open. The ray reaches 100 units and hits only the
        // cow layer or the bell layer.
        if (pressed && Physics.Raycast(ray, out hit, 100f, 1 << cowLayer | 1 << bellLayer))
        {
          if (hit.transform.gameObject.layer == bellLayer)
          {
            if (!cowbell.isPlaying)
            {
              bodies[1].AddTorque(0f, 0f, 90f);
              cowbell.volume = 1f;
              cowbell.Play();
            }
          }
          else
          {
            if (!cowmoo.isPlaying)
            {
              // Varies the moo pitch randomly between 0.8 and 1.2 so that repeated taps sound
              // different.
              cowmoo.pitch = 1f + Random.Range(-0.2f, 0.2f);
              cowmoo.Play();
            }
          }
        }
      }
    }
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      GUIManager.GUIDialog = true;
      setExitText();
    }

    if (ApplicationPrefs.Sound)
    {
      float vAngDiff;

      Vector3 vAngB = bodies[2].angularVelocity;
      // For example, a spin that goes from 0.5 to 2.0 in one frame gives a difference of 1.5,
      // which plays a clang at volume 0.5. A change of 1 or less plays nothing.
      vAngDiff = Mathf.Abs(vAngB.z - vAngBell);

      if (vAngDiff > 1f)
      {
        Debug.Log("vAngDiff: " + vAngDiff);
        cowbell.PlayOneShot(cowbell.clip, vAngDiff - 1f);
      }
      vAngBell = bodies[2].angularVelocity.z;

      // Restarts the music after it has ended, but only while both toggles are on.
      if ((!music.isPlaying) && ApplicationPrefs.Music)
      {
        music.Play();
      }
    }
  }
}
