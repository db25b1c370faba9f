using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void FirstStartMakesTheDefaultProfileAndTheNextStartReadsItFromTheFile()
	{
		string file = TestEnv.Fresh();
		StaticData.iniStaticData();
		Assert.Equal("Default", ApplicationPrefs.PlayerName);
		Assert.True(ApplicationPrefs.Music && ApplicationPrefs.Sound);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, ApplicationPrefs.CurrentAchievements);
		ApplicationPrefs.Music = false;
		ApplicationPrefs.Money = 120;
		Assert.True(File.Exists(file));

		PlayerPrefs.Reload();
		ApplicationPrefs.init();
		Assert.False(ApplicationPrefs.Music);
		Assert.Equal(120, ApplicationPrefs.Money);
		Assert.Equal(0, ApplicationPrefs.MoneySpend);
	}

	[Fact]
	public void ItemStockUpgradeAndEquipStopAtTheirCaps()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		for (int i = 0; i < 9; i++) Assert.True(ApplicationPrefs.addItem(ItemCategory.SPRING));
		Assert.False(ApplicationPrefs.addItem(ItemCategory.SPRING));
		Assert.Equal(9, ApplicationPrefs.getItemAmount(ItemCategory.SPRING));
		for (int i = 0; i < 4; i++) Assert.True(ApplicationPrefs.upgradeItem(ItemCategory.GASBOTTLE));
		Assert.False(ApplicationPrefs.upgradeItem(ItemCategory.GASBOTTLE));
		Assert.Equal(4, ApplicationPrefs.getItemUpgrade(ItemCategory.GASBOTTLE));
		Assert.True(ApplicationPrefs.equipItem(ItemCategory.PARACHUTE, 4));
		Assert.False(ApplicationPrefs.equipItem(ItemCategory.PARACHUTE, 5));
		Assert.Equal(4, ApplicationPrefs.getItemEquipped(ItemCategory.PARACHUTE));

		PlayerPrefs.Reload();
		ApplicationPrefs.init();
		Assert.Equal(9, ApplicationPrefs.getItemAmount(ItemCategory.SPRING));
	}
}
