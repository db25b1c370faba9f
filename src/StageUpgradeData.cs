using UnityEngine;

/// <summary>
/// The three stage upgrades, levels 0 to 5. Entry n is what buying level n costs and needs; the
/// values in play come from the level bought, kept in ApplicationPrefs.
/// </summary>
public static class StageUpgradeData
{
	public static StageUpgradeInfo[] launchUpgradeInfo = {
		new StageUpgradeInfo(0, 0),
		new StageUpgradeInfo(50, 1),
		new StageUpgradeInfo(200, 2),
		new StageUpgradeInfo(500, 4),
		new StageUpgradeInfo(1200, 6),
		new StageUpgradeInfo(2500, 8)
	};
	
	public static StageUpgradeInfo[] bumperUpgradeInfo = {
		new StageUpgradeInfo(0, 0),
		new StageUpgradeInfo(80, 1),
		new StageUpgradeInfo(300, 3),
		new StageUpgradeInfo(700, 5),
		new StageUpgradeInfo(1500, 7),
		new StageUpgradeInfo(3000, 9)
	};
	
	public static StageUpgradeInfo[] moneyLuckyUpgradeInfo = {
		new StageUpgradeInfo(0, 0),
		new StageUpgradeInfo(120, 2),
		new StageUpgradeInfo(400, 3),
		new StageUpgradeInfo(900, 5),
		new StageUpgradeInfo(1800, 7),
		new StageUpgradeInfo(3500, 10)
	};
	
	//	Launch speed cap in m/s
	static float[] launchVelocity = {50f, 56f, 62f, 68f, 75f, 83f};
	//	Distance between bumper slots, in metres
	static float[] bumperDensity = {60f, 50f, 42f, 35f, 28f, 22f};
	//	Speed given by a bumper, forward and up
	static Vector2[] bumperImpulse = {new Vector2(12f, 10f), new Vector2(14f, 12f), new Vector2(16f, 14f), new Vector2(18f, 16f), new Vector2(20f, 18f), new Vector2(22f, 20f)};
	//	Metres flown per bonus coin
	static float[] moneyLuckyValue = {10f, 8f, 6.5f, 5f, 4f, 3f};
	
	public static float getLaunchVelocity()
	{
		return launchVelocity[ApplicationPrefs.LaunchUpgrade];
	}
	
	public static float getBumperDensity()
	{
		return bumperDensity[ApplicationPrefs.BumperUpgrade];
	}
	
	public static Vector2 getBumperImpulse()
	{
		return bumperImpulse[ApplicationPrefs.BumperUpgrade];
	}
	
	public static float getMoneyLuckyValue()
	{
		return moneyLuckyValue[ApplicationPrefs.MoneyLuckyUpgrade];
	}
}
