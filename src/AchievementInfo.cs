/// <summary>
/// Enums for an achievement's status, where it is checked, and its kind; MAXTYPES comes after the
/// eight kinds, so its value equals their count.
/// </summary>
public enum ACHIEVEMENT_STATUS
{
	notAchieved,
	achieved,
	exchanged
}


public enum ACHIEVEMENT_CHECK_SITE
{
	INGAME,
	END,
	EXTRA
}


public enum ACHIEVEMENT_TYPE
{
	launch,
	distance,
	height,
	advanceWithoutGadgets,
	timeFlying,
	landing,
	spendCoins,
	stage,
	MAXTYPES
}
