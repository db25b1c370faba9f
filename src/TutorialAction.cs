/*
 * Plain data for the tutorial player. Each TutorialDialogData pairs an animated object's path with
 * timed steps, and each step gives its kind and, for movement, start and end local x,y, which
 * default to zero.
 */
using UnityEngine;

public class TutorialDialogData
{
	public string relativePath;
	public TutorialDialogAction[] actions;

	public TutorialDialogData (string _relativePath, TutorialDialogAction[] _actions)
	{
		relativePath = _relativePath;
		actions = _actions;
	}
	
}

public class TutorialDialogAction
{
	/// <summary>
	/// Length in seconds of the clip built from this step.
	/// </summary>
	public float duration;
	public string action;
	
	public float initPosX;
	public float initPosY;
	public float finalPosX;
	public float finalPosY;

	public TutorialDialogAction (float _duration, string _action)
	{
		duration = _duration;
		action = _action;
		
		initPosX = 0;
		initPosY = 0;
		finalPosX = 0;
		finalPosY = 0;
	}
	
	public TutorialDialogAction (float _duration, string _action, float _initPosX, float _initPosY, float _finalPosX, float _finalPosY)
	{
		duration = _duration;
		action = _action;
		
		initPosX = _initPosX;
		initPosY = _initPosY;
		finalPosX = _finalPosX;
		finalPosY = _finalPosY;
	}
}
