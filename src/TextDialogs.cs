/*
 * Start builds one localized, line-wrapped string per HISTORY message for the configured stage,
 * with slot 0 left empty. FixedUpdate types the string at index numDialog into the TextMesh one
 * character per fixed step, and restarts from an empty text whenever numDialog no longer matches
 * the shown index.
 */
using System;
using System.Linq;
using UnityEngine;

public class TextDialogs : MonoBehaviour
{
	
	public float numDialog;

	public float numStage = 1f;

	public float numDialogs = 16f;
	
	private int currentDialog;
	
	private int currentChar;

	
	private string[] textDialogStrings;

	private TextMesh textDialog;

	private void Start()
	{
		this.textDialog = base.GetComponent<TextMesh>();
		this.textDialogStrings = new string[Mathf.FloorToInt(this.numDialogs) + 1];
		this.textDialogStrings.SetValue(string.Empty, 0);
		
		
		for (int i = 1; i <= this.numDialogs; i++)
		{
			// For stage 1 and index 3 the name is "HISTORY_1_3". Enum.Parse throws if that name is
			// missing.
			MESSAGE message = (MESSAGE)Enum.Parse(typeof(MESSAGE), "HISTORY_" + this.numStage + "_" + i);
			string text = string.Empty;
			
		
			string[] words = Messages.localize(message).Split(' ');

			int lengthToBreak = 0;
			// Spaces are not counted. Once the word lengths pass 35, a newline replaces the next
			// space. Words of lengths 20, 10 and 8 reach 38, so a break follows the third word.
			int limitToBreak = 35;
			for (int j = 0; j < words.Length; j++)
			{
				text += words[j];
				lengthToBreak += words[j].Length;
				if (lengthToBreak > limitToBreak)
				{
					text += "\n";
					lengthToBreak = 0;
				}
				else if (j < words.Length - 1)
				{
					text += " ";
				}
			}
			this.textDialogStrings.SetValue(text, i);
		}
	}
	
	private void FixedUpdate()
	{
		if (this.currentDialog != this.numDialog)
		{
			this.currentDialog = Mathf.FloorToInt(this.numDialog);
			this.currentChar = 0;
			this.textDialog.text = string.Empty;
		}
		// Once every character has been typed, the text stays unchanged.
		if (this.currentChar < this.textDialogStrings[this.currentDialog].Length)
		{
			this.textDialog.text += this.textDialogStrings[this.currentDialog][this.currentChar++];
		}
	}

}
