/*
 * Keeps the player's profile, lifetime records, upgrades, items and achievement progress in static
 * fields copied into Unity PlayerPrefs, plus per-round stats that live only in memory. init must
 * run before any item or achievement method, because it allocates those arrays and then either
 * loads every key or calls createProfile to write defaults. Each persistent setter writes its key,
 * updates the field and calls PlayerPrefs.Save at once. During a round, initRoundData clears the
 * round fields, procScore raises the round maxima on each call, and updateStats folds the round
 * into the lifetime records and money and reports whether the level changed.
 */
using UnityEngine;
public static class ApplicationPrefs{
	
	//Palabras Claves para los datos guardados en Player Prefs
	public const string KEY_PLAYERNAME="pn"; //Identifica el nombre de Usuario
	public const string KEY_MONEY="m";//Identifica el dinero del Protagonista
	public const string KEY_TOTALDISTANCE="tm";//Identifica la distancia total recorrida
	public const string KEY_TOTALROUNDS="tr";//Identifica el total de rondas hechas
	public const string KEY_TOTALSTANDROUNDS="tsr";//Identifica el total de rondas hechas no acostado
	public const string KEY_MAXDISTANCE="mm"; //Identifica la distancia maxima en una tirada
	public const string KEY_MAXHEIGHT="he"; //Identifica la altura maxima en una tirada
	public const string KEY_MAXDISTANCEWITHOUTGADGETS="mwg"; //Identifica la distancia maxima sin gadgets en una tirada
	public const string KEY_MAXTIMEFLYING="mtf";//Identifica el tiempo en el aire maximo en una tirada
	public const string KEY_MONEYSPEND="ms"; //Identifica el dinero gastado por el protagonista
	public const string KEY_LEVEL="lv";
	public const string KEY_DISABLEAD="da";
	/// <summary>
	/// Per-item keys are this prefix joined with the item's integer value, so item 3's upgrade
	/// level is stored under "iu3"; the equipped and amount keys follow the same pattern.
	/// </summary>
	public const string KEY_ITEMUPGRADE="iu"; //Identifica el nivel de mejora del item,+el numero del id del item
	public const string KEY_ITEMEQUIPPED="ie"; //Identifica si el item esta equipado,+el numero del id del item
	public const string KEY_ITEMAMOUNT="ia"; //Identifica la cantidad del item,+el numero del id del item
	public const string KEY_LAUNCHUPGRADE="lu";
	public const string KEY_BUMPERUPGRADE="bu";
	public const string KEY_MONEYLUCKYUPGRADE="mlu";
	/// <summary>
	/// Achievement keys append the achievement ID, and current-achievement keys append the slot
	/// index.
	/// </summary>
	public const string KEY_ACHIEVEMENTS="a";
	public const string KEY_CURRENTACHIEVEMENTS="ca";
	public const string KEY_UNBLOCKEDCOW="uc";
	public const string KEY_CURRENTCOW="cc";
	public const string KEY_MUSIC="mus";
	public const string KEY_SOUND="snd";
	

	static string playerName;
	static int money;
	static int totalRounds;
	static int totalStandRounds;
	static float totalDistance; 
	static float maxDistanceInOneRound;
	static float maxHeightInOneRound;
	static float maxDistanceWithoutGadgetsInOneRound;
	static float maxTimeFlyingInOneRound;
	static int moneySpend;
	static int level;
	static bool disableAD;
	static int unblockedCow;
	static int currentCow;
	static bool music;
	static bool sound;
	
	//Variables que guardan los datos de cada round
	static float roundInitialTime;
	static float roundDistance;
	static float roundHeight;
	static float roundVelocity;
	/// <summary>
	/// Round distance recorded by the last itemUsed call; RoundLastUsedItemDistance subtracts it
	/// from the current distance.
	/// </summary>
	static float roundLastUsedItemDistance;
	//Variables de Datos del player
	static int roundMoney;
	static int roundPremium;
	
	public static string PlayerName{
	get{return playerName;}
	set
		{
			PlayerPrefs.SetString(KEY_PLAYERNAME, value);
			playerName=value;
			PlayerPrefs.Save();
		}
	}
	
	public static int Money{
	get{return money;}
	set
		{
			PlayerPrefs.SetInt(KEY_MONEY, value);
			if(value<money){
				MoneySpend+=money-value; 
				AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.EXTRA);
			}
			money=value;
			PlayerPrefs.Save();
		}
	}
	
	public static int TotalRounds{
	get{return totalRounds;}
	set
		{
			PlayerPrefs.SetInt(KEY_TOTALROUNDS, value);
			totalRounds=value;
			PlayerPrefs.Save();
		}
	}
	
	public static int TotalStandRounds{
	get{return totalStandRounds;}
	set
		{
			PlayerPrefs.SetInt(KEY_TOTALSTANDROUNDS, value);
			totalStandRounds=value;
			PlayerPrefs.Save();
		}
	}
	
	public static float TotalDistance{
	get{return totalDistance;}
	set
		{
			PlayerPrefs.SetFloat(KEY_TOTALDISTANCE, value);
			totalDistance=value;
			PlayerPrefs.Save();
		}
	}
	
	public static float MaxDistanceInOneRound{
	get{return maxDistanceInOneRound;}
	set
		{
			PlayerPrefs.SetFloat(KEY_MAXDISTANCE, value);
			maxDistanceInOneRound=value;
			PlayerPrefs.Save();
		}
	}
	
	public static float MaxHeightInOneRound{
	get{return maxHeightInOneRound;}
	set
		{
			PlayerPrefs.SetFloat(KEY_MAXHEIGHT, value);
			maxHeightInOneRound=value;
			PlayerPrefs.Save();
		}
	}
	
	public static float MaxDistanceWithoutGadgetsInOneRound{
	get{return maxDistanceWithoutGadgetsInOneRound;}
	set
		{
			PlayerPrefs.SetFloat(KEY_MAXDISTANCEWITHOUTGADGETS, value);
			maxDistanceWithoutGadgetsInOneRound=value;
			PlayerPrefs.Save();
		}
	}
	
	public static float MaxTimeFlyingInOneRound{
	get{return maxTimeFlyingInOneRound;}
	set
		{
			PlayerPrefs.SetFloat(KEY_MAXTIMEFLYING, value);
			maxTimeFlyingInOneRound=value;
			PlayerPrefs.Save();
		}
	}
	
	public static int MoneySpend{
	get{return moneySpend;}
	set
		{
			PlayerPrefs.SetInt(KEY_MONEYSPEND, value);
			moneySpend=value;
			PlayerPrefs.Save();
		}
	}
	
	
	public static int Level{
	get{return level;}
	set
		{
			PlayerPrefs.SetInt(KEY_LEVEL, value);
			level=value;
			PlayerPrefs.Save();
		}
	}
	
	public static bool DisableAD{
	get{return disableAD;}
	// Booleans are stored as 1 or 0, and init reads them back as true only when the stored value
	// is exactly 1.
	set
		{
			PlayerPrefs.SetInt(KEY_DISABLEAD, (value)?1:0);
			disableAD=value;
			PlayerPrefs.Save();
		}
	}
	
	public static COW_ID UnblockedCow{
	get{return (COW_ID)unblockedCow;}
	// The enum is stored as its integer value and cast back on read.
	set
		{
			PlayerPrefs.SetInt(KEY_UNBLOCKEDCOW,(int)value);
			unblockedCow=(int)value;
			PlayerPrefs.Save();
		}
	}
	
	public static COW_ID CurrentCow{
	get{return (COW_ID)currentCow;}
	set
		{
			PlayerPrefs.SetInt(KEY_CURRENTCOW, (int)value);
			currentCow=(int)value;
			PlayerPrefs.Save();
		}
	}
	
	public static bool Music{
	get{return music;}
	set
		{
			PlayerPrefs.SetInt(KEY_MUSIC, (value)?1:0);
			music=value;
			PlayerPrefs.Save();
		}
	}
	
	public static bool Sound{
	get{return sound;}
	set
		{
			PlayerPrefs.SetInt(KEY_SOUND, (value)?1:0);
			sound=value;
			PlayerPrefs.Save();
		}
	}
	
	static int launchUpgrade; 
	
	/// <summary>
	/// The three stage upgrades use the same write-then-save pattern as the properties above.
	/// </summary>
	public static int LaunchUpgrade {get{return launchUpgrade;} set{PlayerPrefs.SetInt(KEY_LAUNCHUPGRADE, value); launchUpgrade=value; PlayerPrefs.Save();}}
	
	static int bumperUpgrade; 
	
	public static int BumperUpgrade {get{return bumperUpgrade;} set{PlayerPrefs.SetInt(KEY_BUMPERUPGRADE, value); bumperUpgrade=value; PlayerPrefs.Save();}}
	
	static int moneyLuckyUpgrade; 
	
	public static int MoneyLuckyUpgrade {get{return moneyLuckyUpgrade;} set{PlayerPrefs.SetInt(KEY_MONEYLUCKYUPGRADE, value); moneyLuckyUpgrade=value; PlayerPrefs.Save();}}
	
	
	/// <summary>
	/// Indexed by the integer value of ItemCategory and sized to six in init, so only categories
	/// with values 0 to 5 fit.
	/// </summary>
	static int[] itemUpgrade;
	static int[] itemEquipped;
	static int[] itemAmount;
	
	public static bool upgradeItem(ItemCategory itemID){
		int i=itemUpgrade[(int)itemID];
		// The upgrade level stops at 4: level 3 becomes 4 and returns true, and a call at 4
		// returns false and saves nothing.
		if(i<4){
			i++;
			itemUpgrade[(int)itemID]=i;
			PlayerPrefs.SetInt(KEY_ITEMUPGRADE+((int)itemID), i);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}
	
	public static bool equipItem(ItemCategory itemID, int upgrade){
		// Any upgrade value below 5 is stored as the equipped level; 5 or more returns false and
		// changes nothing.
		if(upgrade<5){
			itemEquipped[(int)itemID]=upgrade;
			PlayerPrefs.SetInt(KEY_ITEMEQUIPPED+((int)itemID), upgrade);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}
	
	public static bool addItem(ItemCategory itemID){
		int i=itemAmount[(int)itemID];
		// The amount stops at 9: at 9 the call returns false and stores nothing.
		if(i<9){
			i++;
			itemAmount[(int)itemID]=i;
			PlayerPrefs.SetInt(KEY_ITEMAMOUNT+((int)itemID), i);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}
	
	public static int getItemUpgrade(ItemCategory itemID){
		return itemUpgrade[(int)itemID];
	}
	
	public static int getItemEquipped(ItemCategory itemID){
		return itemEquipped[(int)itemID];
	}
	
	public static int getItemAmount(ItemCategory itemID){
		return itemAmount[(int)itemID];
	}
	
	//Achivements data
	private static ACHIEVEMENT_STATUS[] achievements; // Identifica el progreso del logro nm donde es el numero del id del logro
	/// <summary>
	/// createProfile starts slot i at achievement i.
	/// </summary>
	private static int[] currentAchievements; //Identifica el logro activo actual de un tipo, 0-nomnales, 1-planeo, 2-vuelo
	
	public static int[] CurrentAchievements{
		// Returns the live array, so writes into it change the in-memory state without reaching
		// PlayerPrefs.
		get{return currentAchievements;}
	}
	
	public static ACHIEVEMENT_STATUS getAchievementValue(int ID){
		return achievements[ID];
	}
	
	public static void setAchievementValue(int ID, ACHIEVEMENT_STATUS value){
		achievements[ID]=value;
		PlayerPrefs.SetInt(KEY_ACHIEVEMENTS+ID, (int)value);
		PlayerPrefs.Save();
	}
	
	public static void setAchievementCompleted(int currentID,int nextID){
		// Only the first slot holding currentID is advanced and saved; if no slot holds it,
		// nothing changes. E.g. slots {0,1,2}, completing 1 with next 5, give {0,5,2}.
		for(int i=0; i< currentAchievements.Length; i++){
			if(currentAchievements[i]==currentID){
				currentAchievements[i]=nextID;
				PlayerPrefs.SetInt(KEY_CURRENTACHIEVEMENTS+i, nextID);
				PlayerPrefs.Save ();
				return;
			}
		}
	}
	
	public static bool hasProfile(){
		// createProfile always writes the player name, so its key marks a saved profile.
		return PlayerPrefs.HasKey(ApplicationPrefs.KEY_PLAYERNAME);
	}
	
	public static void init(){
		// The arrays are allocated here and nowhere else, and createProfile writes into them, so
		// this must come before the profile branch.
		itemUpgrade=new int[6];
		itemEquipped=new int[6];
		itemAmount=new int[6];
		
		achievements=new ACHIEVEMENT_STATUS[AchievementManager.MAXACHIEVEMENTS];
		currentAchievements=new int[AchievementManager.INITIALACHIEVEMENTS];
		
		if(hasProfile()){
			playerName=PlayerPrefs.GetString(KEY_PLAYERNAME);
			money=PlayerPrefs.GetInt(KEY_MONEY);
			totalDistance=PlayerPrefs.GetFloat(KEY_TOTALDISTANCE);
			totalRounds=PlayerPrefs.GetInt(KEY_TOTALROUNDS);
			totalStandRounds=PlayerPrefs.GetInt(KEY_TOTALSTANDROUNDS);
			maxDistanceInOneRound=PlayerPrefs.GetFloat(KEY_MAXDISTANCE);
			maxHeightInOneRound=PlayerPrefs.GetFloat(KEY_MAXHEIGHT);
			maxDistanceWithoutGadgetsInOneRound=PlayerPrefs.GetFloat(KEY_MAXDISTANCEWITHOUTGADGETS);
			maxTimeFlyingInOneRound=PlayerPrefs.GetFloat(KEY_MAXTIMEFLYING);
			moneySpend=PlayerPrefs.GetInt(KEY_MONEYSPEND);
			level= PlayerPrefs.GetInt(KEY_LEVEL);
			// Loading the unlocked cow also sets CowDialog.playCow to that same cow.
			CowDialog.playCow=(COW_ID)(unblockedCow=PlayerPrefs.GetInt(KEY_UNBLOCKEDCOW));
			currentCow=PlayerPrefs.GetInt(KEY_CURRENTCOW);
			disableAD=PlayerPrefs.GetInt(KEY_DISABLEAD)==1;
			music=PlayerPrefs.GetInt(KEY_MUSIC)==1;
			sound=PlayerPrefs.GetInt(KEY_SOUND)==1;
			launchUpgrade=PlayerPrefs.GetInt(KEY_LAUNCHUPGRADE);
			bumperUpgrade=PlayerPrefs.GetInt(KEY_BUMPERUPGRADE);
			moneyLuckyUpgrade=PlayerPrefs.GetInt(KEY_MONEYLUCKYUPGRADE);
			
			for(int i=0; i< 6; i++){
				itemUpgrade[i]=PlayerPrefs.GetInt(KEY_ITEMUPGRADE+i);
				itemEquipped[i]=PlayerPrefs.GetInt(KEY_ITEMEQUIPPED+i);
				itemAmount[i]=PlayerPrefs.GetInt(KEY_ITEMAMOUNT+i);
			}
			
			for(int i=0; i< AchievementManager.MAXACHIEVEMENTS; i++){
					// A missing achievement key reads as 0, the same value createProfile writes
					// for notAchieved.
					achievements[i]=(ACHIEVEMENT_STATUS)PlayerPrefs.GetInt(KEY_ACHIEVEMENTS+i, 0);
			}
			
			for(int i=0; i< currentAchievements.Length; i++){
				// A missing slot key reads as -1, not the slot's starting achievement.
				int val=PlayerPrefs.GetInt(KEY_CURRENTACHIEVEMENTS+i,-1);
				currentAchievements[i]=val;
			}
		}
		else{
			// Without a saved name, a new profile called "Default" is written.
			createProfile("Default");
		}
	}
	
	public static void createProfile(string playername){
		// DeleteAll removes every PlayerPrefs key, including any not listed in this class, before
		// the setters below write the defaults one by one, each with its own save.
		PlayerPrefs.DeleteAll();
		PlayerName=playername;
		Money=0;
		TotalDistance=0;
		TotalRounds=0;
		TotalStandRounds=0;
		MaxDistanceInOneRound=0;
		MaxHeightInOneRound=0;
		MaxDistanceWithoutGadgetsInOneRound=0;
		MaxTimeFlyingInOneRound=0;
		MoneySpend =0;
		Level=0;
		
		UnblockedCow=COW_ID.SIMPLE_COW;
		// Matches init, which also sets CowDialog.playCow from the unlocked cow.
		CowDialog.playCow=COW_ID.SIMPLE_COW;
		CurrentCow=COW_ID.SIMPLE_COW;
		Music=true;
		Sound=true;
		DisableAD=false;
		LaunchUpgrade=0;
		BumperUpgrade=0;
		// This assigns the field, so no key is written here; after DeleteAll, init would read the
		// missing key as 0, which gives the same value.
		moneyLuckyUpgrade=0;
		
		for(int i=0; i< 6; i++){
			PlayerPrefs.SetInt(KEY_ITEMUPGRADE+i, 0);
			itemUpgrade[i]=0;
			PlayerPrefs.SetInt(KEY_ITEMEQUIPPED+i, 0);
			itemEquipped[i]=0;
			PlayerPrefs.SetInt(KEY_ITEMAMOUNT+i, 0);
			itemAmount[i]=0;
		}
		
		for(int i=0; i< AchievementManager.MAXACHIEVEMENTS; i++){
			achievements[i]=ACHIEVEMENT_STATUS.notAchieved;
			PlayerPrefs.SetInt(KEY_ACHIEVEMENTS+i, 0);
		}
		
		for(int i=0; i< currentAchievements.Length; i++){
			currentAchievements[i]=i;
			PlayerPrefs.SetInt(KEY_CURRENTACHIEVEMENTS+i, i);
		}
		
		PlayerPrefs.Save();
	}
	
	//Variables de los stats de cada Round
	public static int RoundMoney{
		get{return roundMoney;}
		set{roundMoney=value;}
	}
	public static int RoundPremium{
		get{return roundPremium;}
		set{roundPremium=value;}
	}
	public static float RoundTime{
		// Seconds since the first procScore call of the round; before that call roundInitialTime
		// is -1, so this returns Time.time plus one.
		get{return Time.time-roundInitialTime;}
	}
	public static float RoundDistance{
		get{return roundDistance;}
		set{roundDistance=value;}
	}
	public static float RoundHeight{
		get{return roundHeight;}
	}
	public static float RoundVelocity{
		get{return roundVelocity;}
	}
	public static float RoundLastUsedItemDistance{
		// Distance covered since the last item use, e.g. 120 with an item used at 80 gives 40;
		// with no item used it equals the whole round distance.
		get{return RoundDistance-roundLastUsedItemDistance;}
	}
	
	
	public static void itemUsed(){
		roundLastUsedItemDistance=RoundDistance;
	}
	
	/*
	 * Metodos de los stats de cada Round
	 */
	
	public static void initRoundData(){
		roundVelocity=roundHeight=roundDistance=0;
		roundPremium=roundMoney=0; 
		roundInitialTime=-1;
		roundLastUsedItemDistance=0;
	}
	
	/// <summary>
	/// Call once at round end, after the procScore calls. Each record is replaced only when beaten,
	/// and the level is worked out again from the new total distance, so the return value is true
	/// whenever CowData.calculateLevel gives a level different from the stored one.
	/// </summary>
	public static bool updateStats(){
		bool levelUp=false;
		// Distancia y altura
		if(roundDistance>MaxDistanceInOneRound){
			MaxDistanceInOneRound=roundDistance;
		}
		if(roundHeight>MaxHeightInOneRound){
			MaxHeightInOneRound=roundHeight;
		}
		if(RoundLastUsedItemDistance>MaxDistanceWithoutGadgetsInOneRound){
			MaxDistanceWithoutGadgetsInOneRound=RoundLastUsedItemDistance;
		}
		// Tiempo de vuelo
		if(RoundTime>MaxTimeFlyingInOneRound){
			MaxTimeFlyingInOneRound=RoundTime;
		}
		
		TotalDistance+=roundDistance;
		int currentLevel=CowData.calculateLevel(TotalDistance);
		if(currentLevel!=Level){
			Level=currentLevel;
			levelUp=true;
		}
		TotalRounds+=1;
		// A round counts as standing when CowScript.checkCowVerticality returns true at this
		// point.
		if(CowScript.checkCowVerticality()){
			TotalStandRounds+=1;
		}
		
		// Dinero total ganado
		int coinBonus=Mathf.FloorToInt(roundDistance/StageUpgradeData.getMoneyLuckyValue());
		roundMoney+=coinBonus;
		AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.END);
		// Adding money raises the balance, so the Money setter leaves MoneySpend unchanged here.
		Money+=roundMoney+roundPremium;
		
		return levelUp;
	}
	
	/// <summary>
	/// Takes the cow's displacement and keeps only maxima: distance uses the absolute x, so
	/// backward travel counts too, while height uses the signed y. The first call of a round starts
	/// the round timer, and every call runs the INGAME achievement check.
	/// </summary>
	public static void procScore(Vector3 dCow){
	
		float pdist=Mathf.Abs(dCow.x);
		if(pdist>roundDistance){
			roundDistance=pdist;
		}
		if(dCow.y>roundHeight){
			roundHeight=dCow.y;
		}
		float pVelocity=CowScript.Velocity.magnitude;
		if(pVelocity>roundVelocity){
			roundVelocity=pVelocity;
		}
		if(roundInitialTime<0){
			roundInitialTime=Time.time;
		}
		AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.INGAME);
	}
	
}
