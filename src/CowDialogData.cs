/*
 * Plain data holders: a stage groups dialog entries, each entry pairs a relative path with its
 * ordered actions, and each action pairs a duration with an action string.
 */
using UnityEngine;

public class CowDialogData {
	public string relativePath;
	public CowDialogAction[] actions;
	
	public CowDialogData(string _relativePath, params CowDialogAction[] _actions){
		relativePath=_relativePath;
		actions=_actions;
	}
}

public class CowDialogAction{
	public float duration;
	public string action;
	
	public CowDialogAction(float _duration, string _action){
		duration=_duration;
		action=_action;
	}
}

public class CowDialogStage{
	public CowDialogData[] cowDialogData;
	public CowDialogStage(params CowDialogData[] _cowDialogData){
		cowDialogData = _cowDialogData;
	}
}
