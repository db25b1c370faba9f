using UnityEngine;

/// <summary>
/// On the game GUI: each time that GUI starts, a round starts. The cow ends the round when it stops.
/// </summary>
public class RoundManager : MonoBehaviour
{
	public GUIWrapper achievementMessage;
	public float messageTime = 2f;
	
	private static RoundManager instance;
	private float messageEnd;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		CowScript.iniCow(ApplicationPrefs.CurrentCow);
		ApplicationPrefs.initRoundData();
		CowScript.Instance.reset();
		CameraScript.Reset();
		foreach(ItemLauncherScript launcher in GetComponentsInChildren<ItemLauncherScript>())
		{
			launcher.reset();
		}
		achievementMessage.Visible = false;
		//	The cow enables the GUI when it is thrown
		GUIManager.GUIEnable = false;
	}
	
	void Update()
	{
		if(achievementMessage.Visible && Time.time > messageEnd)
		{
			achievementMessage.Visible = false;
		}
	}
	
	public static void endRound()
	{
		ApplicationPrefs.updateStats();
		CameraScript.setGUIStats();
		
		//	A cow unlocked in this round tells its story over the stats
		if(ApplicationPrefs.UnblockedCow > CowDialog.playCow)
		{
			GUIManager.Instance.GetComponentsInChildren<StatsScript>()[0].initPause = true;
			Application.LoadLevelAdditive(6);
		}
	}
	
	public static void launchAchievementMessage(string message)
	{
		instance.achievementMessage.SetText = message;
		instance.achievementMessage.Visible = true;
		instance.messageEnd = Time.time + instance.messageTime;
		CameraScript.playCoinSfx();
	}
}
