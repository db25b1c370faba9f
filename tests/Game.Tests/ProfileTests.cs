/*
 * Checks the profile's item caps: a stock of 9 springs, 4 gas-bottle upgrades and a parachute
 * equip level of 4. Each call past its cap returns false and leaves the value where it was. After
 * PlayerPrefs.Reload and init, the spring count is still 9, so adding an item saves it.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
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
