/*
 * Drives the shop scene through TestEnv's text commands and checks the dumped GUI, the stored
 * profile and the played sounds. Every test starts in OpenShop, which writes the player's level,
 * money and starting tab into a fresh profile before the scene opens. The tests cover switching
 * tabs, how an upgrade row shows its price, requirement or limit, buying, and buying with too few
 * coins.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static void OpenShop(int level, int money, SHOP_GUI tab = SHOP_GUI.stage)
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		ApplicationPrefs.Level = level;
		ApplicationPrefs.Money = money;
		ShopData.shopGUI = tab;
		// Open gets true so the profile written above is kept; without it Open would call Fresh
		// again and lose the level, money and tab.
		TestEnv.Open(5, true);
	}

	[Fact]
	public void TheShopOpensOnTheTabAskedForAndATabTappedOpensItsGui()
	{
		OpenShop(0, 120, SHOP_GUI.achievements);
		string screen = TestEnv.Do("show");
		// The live GUI object's name shows which tab's prefab was instantiated.
		Assert.Equal("Shopachievements(Clone)", GUIManager.Instance.gameObject.name);
		// The line must end right after the rect: the current tab is not touchable, while the
		// other tabs end in " touchable".
		Assert.Contains("gui AchievementsTab [achievementstab_current] (x:742 y:683 w:200 h:70)\n", screen);
		Assert.Contains("gui GadgetsTabText \"Gadgets\"", screen);
		Assert.Contains("gui Coins \"120\"", screen);
		Assert.DoesNotContain("LaunchButton", screen);

		screen = TestEnv.Do("tap StageTab", "show");
		Assert.Equal("Shopstage(Clone)", GUIManager.Instance.gameObject.name);
		Assert.Contains("gui StageTab [stagetab_current] (x:302 y:683 w:200 h:70)\n", screen);
		Assert.Contains("gui AchievementsTab [achievementstab] (x:742 y:683 w:200 h:70) touchable", screen);
		Assert.Contains("gui StageTabText \"Stage\"", screen);
		Assert.Contains("gui LaunchButton [upgrade_launch]", screen);
		Assert.Contains("gui Coins \"120\"", screen);

		screen = TestEnv.Do("tap GadgetsTab", "show");
		Assert.Contains("gui GadgetsTab [gadgetstab_current] (x:82 y:683 w:200 h:70)\n", screen);
		Assert.Contains("gui CowsTabText \"Cows\"", screen);
		Assert.DoesNotContain("LaunchButton", screen);
	}

	[Fact]
	public void EachUpgradeShowsItsNextPriceOrTheLevelItNeedsOrItsLimit()
	{
		// At level 0 the launch upgrade's first step needs level 1, so a requirement line replaces
		// the price and action button.
		OpenShop(0, 0);
		string screen = TestEnv.Do("show");
		Assert.Contains("gui Description \"Throw the cow faster.\"", screen);
		Assert.Contains("gui Requirements \"You need level 1\"", screen);
		Assert.DoesNotContain("gui Price", screen);
		Assert.DoesNotContain("gui ActionButton", screen);
		Assert.DoesNotContain("LaunchFrame", TestEnv.Do("tap BumpersButton", "show"));

		// The level is changed directly in the profile, and tapping LaunchButton makes the row
		// read it again.
		ApplicationPrefs.Level = 1;
		screen = TestEnv.Do("tap LaunchButton", "show");
		// The shown price is for the next step: LaunchUpgrade 0 shows launchUpgradeInfo[1].
		Assert.Contains("gui Price \"" + StageUpgradeData.launchUpgradeInfo[1].price + "\"", screen);
		Assert.Matches("gui ActionButton \\[button_action\\] \\(.*\\) touchable", screen);
		Assert.Contains("gui ActionText \"Upgrade\"", screen);
		Assert.DoesNotContain("gui Requirements", screen);

		// A value of 5 is shown as the top of the upgrade.
		ApplicationPrefs.LaunchUpgrade = 5;
		screen = TestEnv.Do("tap LaunchButton", "show");
		Assert.Contains("gui Description \"This upgrade is at its highest level.\"", screen);
		Assert.DoesNotContain("gui Price", screen);
		Assert.DoesNotContain("gui ActionButton", screen);
	}

	[Fact]
	public void BuyingTakesThePriceAndRaisesTheUpgrade()
	{
		OpenShop(2, 450, SHOP_GUI.gadgets);
		ApplicationPrefs.BumperUpgrade = 3;
		string screen = TestEnv.Do("tap StageTab", "tap ActionButton", "show");
		// For example, with a first-step price of 100 the wallet drops from 450 to 350.
		int left = 450 - StageUpgradeData.launchUpgradeInfo[1].price;
		Assert.Equal(1, ApplicationPrefs.LaunchUpgrade);
		Assert.Equal(left, ApplicationPrefs.Money);
		Assert.Contains("sound: BuySound buy", screen);
		Assert.Contains("gui Coins \"" + left + "\"", screen);
		// Stars fill up to the current step: launch 1 fills star 1, and bumpers at 3 fill stars 1
		// to 3.
		Assert.Contains("gui LaunchStar1 [star_filled]", screen);
		Assert.Contains("gui LaunchStar2 [star_empty]", screen);
		Assert.Contains("gui BumpersStar3 [star_filled]", screen);
		Assert.Contains("gui BumpersStar4 [star_empty]", screen);
		Assert.Contains("gui Price \"" + StageUpgradeData.launchUpgradeInfo[2].price + "\"", screen);
	}

	[Fact]
	public void TooFewCoinsOpensThePurchaseTabAndBuysNothing()
	{
		// Level 5 meets the requirement, so only the missing coin blocks the purchase.
		int coins = StageUpgradeData.launchUpgradeInfo[1].price - 1;
		OpenShop(5, coins);
		string screen = TestEnv.Do("tap StageTab", "tap ActionButton", "show");
		// The purchase GUI replaces the stage GUI while StageTab stays marked current.
		Assert.Equal("Shoppurchase(Clone)", GUIManager.Instance.gameObject.name);
		Assert.Contains("gui StageTab [stagetab_current] (x:302 y:683 w:200 h:70)\n", screen);
		Assert.Contains("gui StageTabText \"Stage\"", screen);
		Assert.Equal(0, ApplicationPrefs.LaunchUpgrade);
		Assert.Equal(coins, ApplicationPrefs.Money);
		Assert.DoesNotContain("sound: BuySound", screen);
		Assert.DoesNotContain("LaunchButton", screen);
		Assert.Contains("gui Coins \"" + coins + "\"", screen);
	}
}
