/*
 * Each time this scene starts, it disables the GUI and increments CowDialog.playCow. For counts 1
 * to 8 it shows the matching dialog and music; past 8 it hides the background and additively loads
 * scene 10.
 */
using UnityEngine;

public class DialogLauncher : MonoBehaviour
{
	public CowDialog[] dialogs;	
	public AudioSource music;
	public GameObject dialogBg;


	private void Start()
	{
		GUIManager.GUIEnable = false;
		CowDialog.playCow++;
		if ((int)CowDialog.playCow <= 8)
		{
			this.dialogs[(int)CowDialog.playCow - 1].gameObject.SetActiveRecursively(true);
			if (ApplicationPrefs.Sound && ApplicationPrefs.Music)
			{
				this.music.Play();
			}
		}
		else
		{
			this.dialogBg.renderer.enabled = false;
			Application.LoadLevelAdditive(10);
		}
	}
}
