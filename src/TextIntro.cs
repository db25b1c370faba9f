/*
 * Shows one of several localized texts with a typewriter effect, the index coming from numDialog,
 * which IntroDialog's showText clips animate. Start looks up the MESSAGE values named
 * messageNameBase_1 up to messageNameBase_N, wraps them into lines, and keeps index 0 empty so
 * showText_0 clears the text.
 */
using UnityEngine;

public class TextIntro : MonoBehaviour
{
	public float numDialogs;
	public float numDialog;
	public string messageNameBase;
	
	private int currentDialog;
	private int currentChar;
	
	private string[] textDialogStrings;
	
	private TextMesh textDialog;
	
	void Start()
	{
		textDialog = GetComponent<TextMesh>();
		
		textDialogStrings = new string[Mathf.FloorToInt(numDialogs)+1];
		
		textDialogStrings.SetValue(string.Empty, 0);
		
		for(int i = 1; i <= numDialogs; i++)
		{
			MESSAGE msg = (MESSAGE)System.Enum.Parse(typeof(MESSAGE), messageNameBase + "_" + i);
			
			string constructedText = string.Empty;
			
			string[] textBreaks = Messages.localize(msg).Split(new char[]{' '});
			
			int lenghtToBreak = 0;
			// Word lengths, not counting spaces, add up; once the total passes 20 a newline
			// follows the word, so "aaaaaaaaaa bbbbbbbbbbbb cc" breaks after the second word.
			int limitToBreak = 20;
			
			for(int j = 0; j < textBreaks.Length; j++)
			{
				constructedText += textBreaks[j];
				
				lenghtToBreak += textBreaks[j].Length;
				
				if(lenghtToBreak > limitToBreak)
				{
					constructedText += "\n";
					
					lenghtToBreak = 0;
				}
				else if(j < textBreaks.Length - 1)
				{
					constructedText += " ";
				}
			}
			
			textDialogStrings.SetValue(constructedText, i);
		}
	}
	
	void FixedUpdate()
	{
		// A change of numDialog restarts the reveal from an empty text; one character is then
		// added per fixed step.
		if(currentDialog != numDialog)
		{
			currentDialog = Mathf.FloorToInt(numDialog);
			currentChar = 0;
			
			textDialog.text = string.Empty;
		}
		
		if(currentChar < textDialogStrings[currentDialog].Length)
		{
			textDialog.text = textDialog.text + textDialogStrings[currentDialog][currentChar++];
		}
	}

}
