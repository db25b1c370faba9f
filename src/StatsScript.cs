/*
 * Runs an end-of-round summary screen that counts the saved totals up from their pre-round values
 * to the current ones. Start rebuilds the pre-round money and distance by subtracting this round's
 * amounts from the stored totals, then wires the three buttons. Update walks a small state machine
 * in stat: even states animate a section over refreshTime seconds and odd states wait pause
 * seconds. Distance and round earnings animate in state 0 and total money in state 2. While
 * initPause is true the sequence holds, until the static resumePause restarts it.
 */
using UnityEngine;

public class StatsScript : MonoBehaviour {
	
	public GUIWrapper pTotalMoney;
	public GUIWrapper pTotalMeters;
	public GUIWrapper pTotalMetersSlider;
	public GUIWrapper pLevel;
	public GUIWrapper pRoundDistance;
	public GUIWrapper pRoundMoney;
	
	public GUIWrapper pPlay;
	public GUIWrapper pShop;
	public GUIWrapper pAchievements;
	
	/// <summary>
	/// Seconds each animated section takes; pause is the wait in seconds between sections.
	/// </summary>
	public float refreshTime = 2;
	public float pause = 1;
	public bool initPause = false;
	
	/// <summary>
	/// Bit 0 marks a pause state. The order is 0 meters, 1 pause, 2 money, 3 pause, then 4, which
	/// shows nothing and never advances.
	/// </summary>
	private int stat = 0;
	private float startTime;
	
	private int currentLevel = 0;
	private float currentMoney = 0;
	private float nextMoney;
	
	private float currentEarn;
	private float nextEarn;
	private float finalMoneyEarn;
	
	private float currentDistance = 0;
	private float nextDistance;
	
	private float currentDistanceLevel = 0;
	private float nextDistanceLevel;
	
	/// <summary>
	/// Set in Awake, so with two instances resumePause reaches only the one that woke last.
	/// </summary>
	private static StatsScript instance;
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		
		nextMoney = ApplicationPrefs.Money;
		
		// Money before the round = total - round money - premium. Example: total 500, round 80,
		// premium 20 gives 400 shown first.
		currentMoney = (nextMoney - ApplicationPrefs.RoundMoney) - ApplicationPrefs.RoundPremium;
		// The earnings label starts at the premium and counts up by the round money, e.g. from +20
		// to +100.
		currentEarn = ApplicationPrefs.RoundPremium;
		nextEarn = currentEarn + ApplicationPrefs.RoundMoney;
		
		pRoundMoney.SetText = "+"+ApplicationPrefs.RoundPremium.ToString();
		pTotalMoney.SetText = currentMoney.ToString("F0");
		
		currentLevel = ApplicationPrefs.Level;
		
		currentDistanceLevel = CowData.calculateDistance(currentLevel);
		nextDistanceLevel = CowData.calculateDistance(currentLevel + 1);
		
		nextDistance = ApplicationPrefs.TotalDistance;
		currentDistance = nextDistance - ApplicationPrefs.RoundDistance;
		
		pRoundDistance.SetText = ApplicationPrefs.RoundDistance.ToString("F0") + Localize.getMetric ();
		
		pShop.listener = new ShopButton ();
		pPlay.listener = new PlayButton (this);
		pAchievements.listener = new AchievementsButton ();
		
		startTime = Time.time;
		
	}
	
	/// <summary>
	/// Gives the linear share of amount reached after dTime seconds, clamped to amount once dTime
	/// passes refreshTime. With refreshTime 2 and amount 300, 0.5 s gives 75 and 3 s gives 300;
	/// clamping by absolute value handles negative amounts too.
	/// </summary>
	float getDRefreshTime (float dTime, float amount)
	{
		float r = (dTime / refreshTime) * amount;
		if (Mathf.Abs (r) > Mathf.Abs (amount)) {
			r = amount;
		}
		return r;
	}
	
	public static void resumePause ()
	{
		// Restarting the timer makes the current section start from zero instead of jumping ahead
		// by the time spent held.
		instance.startTime = Time.time;
		instance.initPause = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		float times = Time.time - startTime;
		
		if(!initPause)
		{
			
			if((stat & 1) == 1){
				//PAUSE NEXT SECTION
				if(times > pause)
				{
					startTime = Time.time;
					stat++;
				}
			}else{
				//REFRESH CURRENT SECTION
				switch(stat)
				{
					case 0: //Meters
						
						float distance = currentDistance + getDRefreshTime(times, nextDistance - currentDistance);
						// The level is recomputed from the animated distance so the label changes
						// as thresholds pass, while the bar keeps the starting level's bounds.
						currentLevel = CowData.calculateLevel(distance);
						pLevel.SetText = Messages.localize(MESSAGE.LEVEL) + currentLevel;
						pTotalMeters.SetText = distance.ToString("F0") + "/" + nextDistanceLevel;

						Vector2 sc = pTotalMetersSlider.textureScale;
						// Fill within the starting level, e.g. bounds 100 to 250 at 175 gives 0.5.
						// It is kept at least Epsilon so the scale never reaches zero.
						sc.x = (distance - currentDistanceLevel) / (nextDistanceLevel - currentDistanceLevel);
						if(sc.x < Mathf.Epsilon)
						{
							sc.x = Mathf.Epsilon;
						}
						pTotalMetersSlider.SetScale = sc;
					
						finalMoneyEarn = currentEarn + getDRefreshTime(times, nextEarn - currentEarn);
					
						pRoundMoney.SetText = "+"+finalMoneyEarn.ToString("F0");
						break;
						
					case 2: //Money
						
						float money = currentMoney + getDRefreshTime(times, nextMoney - currentMoney);
						pTotalMoney.SetText = money.ToString("F0");
						break;
						
				}
				
				// Only even states reach here, so the sound plays as sections 0 and 2 finish, and
				// state 4 stays put.
				if(stat <= 3 && times > refreshTime)
				{
					audio.Play();
					startTime = Time.time;
					stat++;
				}
			}
		}
		
		
		// Escape, which is also the Android back key, returns to scene 0 at any point of the
		// sequence.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
		
	}
	
	private class ShopButton : OnGUITapListener
	{
		
		public ShopButton ()
		{
		}
		
		public void onClickButton (GUIWrapper button){
			// Shop and Achievements both load scene 5 and pick its tab through the static
			// ShopData.shopGUI, set before the load.
			ShopData.shopGUI = SHOP_GUI.gadgets;
			Application.LoadLevel(5);
		}
		
	}
	
	private class AchievementsButton : OnGUITapListener
	{
		
		public AchievementsButton ()
		{
		}
		
		public void onClickButton (GUIWrapper button){
			ShopData.shopGUI = SHOP_GUI.achievements;
			Application.LoadLevel(5);
		}
		
	}
	
	private class PlayButton : OnGUITapListener
	{
		
		private StatsScript stats;
		
		public PlayButton (StatsScript _stats)
		{
			stats = _stats;
		}
		
		public void onClickButton (GUIWrapper button){
			// When scene 2 is already loaded no scene is loaded; CameraScript.setGUIGame is called
			// instead.
			if (Application.loadedLevel == 2) {
				CameraScript.setGUIGame ();
			} else {
				LoaderScript.LoadLevel (2, true);
			}
		}
		
	}
}
