/*
 * Types the selected tutorial message into a TextMesh one character per physics step. Start
 * preloads the localized texts TUTORIAL_1 to numDialogs, wrapped into lines, and keeps index 0
 * empty. numDialog chooses which one to show, and any change to it restarts the typing from an
 * empty text.
 */
using UnityEngine;


public class TextTutorial : MonoBehaviour
{

	public float numDialogs = 0;

	public float numDialog = 0;

	private int currentDialog = 0;
	private int currentChar = 0;
	
	private string[] textDialogStrings;
	
	private TextMesh textDialog;

	// Use this for initialization
	void Start ()
	{

		textDialog = GetComponent<TextMesh> ();
		textDialogStrings = new string[Mathf.FloorToInt (numDialogs) + 1];
		textDialogStrings.SetValue (string.Empty, 0);
	
		for (int i=1; i<=numDialogs; i++) {
			MESSAGE msg = (MESSAGE)System.Enum.Parse (typeof(MESSAGE), "TUTORIAL_" + i);
			string dialog = string.Empty;
			string[] phrases = Messages.localize (msg).Split (' ');
			int currentPos = 0;
			// A line breaks after the word that pushes its letter count past 30. Spaces are not
			// counted, and the break replaces the space.
			int length = 30;
			for (int k=0; k<phrases.Length; k++) {
				dialog += phrases [k];
				currentPos += phrases [k].Length;
				if (currentPos > length) {
					dialog += "\n";
					currentPos = 0;
				} else if (k < phrases.Length - 1) {
					dialog += " ";
				}
			}
			textDialogStrings.SetValue (dialog, i);
		}
		
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		if (currentDialog != numDialog) {
			currentDialog = Mathf.FloorToInt (numDialog);
			currentChar = 0;
			textDialog.text = string.Empty;
		}

		if (currentChar < textDialogStrings [currentDialog].Length) {
			textDialog.text += textDialogStrings [currentDialog][currentChar++];
		}
	}
}
