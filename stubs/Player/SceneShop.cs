// Stand-in for the Unity player: scene 5, the shop. One GUI per SHOP_GUI value, each with the tab bar
// (GadgetsTab, StageTab, CowsTab, AchievementsTab) and the header (Coins); the stage GUI also holds
// the stage upgrades panel (LaunchButton, BumpersButton, MoneyLuckyButton, ActionButton).
using UnityEngine;

static partial class Scenes
{
	static void Shop()
	{
		MainCamera(new Vector3(0f, 0f, -10f), 60f);
		GameObject shop = Obj("Shop", null);
		InitShopGUI init = shop.AddComponent<InitShopGUI>();
		init.buySound = Sound(Obj("BuySound", shop.transform), "buy", 0.8f);
		init.clickSound = Sound(Obj("ClickSound", shop.transform), "click", 0.2f);
		init.guis = new GUIManager[5];
		for (int i = 0; i < init.guis.Length; i++) init.guis[i] = Asset(ShopGui((SHOP_GUI)i));
	}

	static GUIWrapper Tab(Transform gui, string name, float x)
	{
		return Button(gui, name, Tex(name.ToLower(), 200, 70), ANCHOR.TOP, x, -50f, true, Tex(name.ToLower() + "_current", 200, 70));
	}

	static GUIManager ShopGui(SHOP_GUI tab)
	{
		GUIManager gui = Gui("Shop" + tab);
		Transform t = gui.transform;
		ShopTabsScript tabs = gui.gameObject.AddComponent<ShopTabsScript>();
		tabs.gadgetsTab = Tab(t, "GadgetsTab", -330f);
		tabs.gadgetsTabText = Label(t, "GadgetsTabText", "", ANCHOR.TOP, -330f, -50f);
		tabs.stageTab = Tab(t, "StageTab", -110f);
		tabs.stageTabText = Label(t, "StageTabText", "", ANCHOR.TOP, -110f, -50f);
		tabs.cowsTab = Tab(t, "CowsTab", 110f);
		tabs.cowsTabText = Label(t, "CowsTabText", "", ANCHOR.TOP, 110f, -50f);
		tabs.achievementsTab = Tab(t, "AchievementsTab", 330f);
		Button(t, "CoinIcon", Tex("coin", 40, 40), ANCHOR.TOPRIGHT, -200f, -130f, false);
		gui.gameObject.AddComponent<ShopHeaderScript>().coins = Label(t, "Coins", "", ANCHOR.TOPRIGHT, -100f, -130f);
		if (tab == SHOP_GUI.stage) StagePanel(gui.gameObject.AddComponent<ShopStageScript>(), t);
		return gui;
	}

	static void StagePanel(ShopStageScript stage, Transform t)
	{
		stage.filledStarTexture = Tex("star_filled", 24, 24);
		stage.launchFrame = Button(t, "LaunchFrame", Tex("frame", 180, 180), ANCHOR.LEFT, 150f, 150f, false);
		stage.launchButton = Button(t, "LaunchButton", Tex("upgrade_launch", 160, 160), ANCHOR.LEFT, 150f, 150f);
		stage.bumpersFrame = Button(t, "BumpersFrame", Tex("frame", 180, 180), ANCHOR.LEFT, 150f, -30f, false);
		stage.bumpersButton = Button(t, "BumpersButton", Tex("upgrade_bumpers", 160, 160), ANCHOR.LEFT, 150f, -30f);
		stage.moneyLuckyFrame = Button(t, "MoneyLuckyFrame", Tex("frame", 180, 180), ANCHOR.LEFT, 150f, -210f, false);
		stage.moneyLuckyButton = Button(t, "MoneyLuckyButton", Tex("upgrade_money_lucky", 160, 160), ANCHOR.LEFT, 150f, -210f);
		stage.launchStars = Stars(t, "LaunchStar", 150f);
		stage.bumpersStars = Stars(t, "BumpersStar", -30f);
		stage.moneyLuckyStars = Stars(t, "MoneyLuckyStar", -210f);
		stage.name = Label(t, "Name", "", ANCHOR.CENTER, 150f, 160f);
		stage.description = Label(t, "Description", "", ANCHOR.CENTER, 150f, 100f);
		stage.requirements = Label(t, "Requirements", "", ANCHOR.CENTER, 150f, 40f);
		stage.coin = Button(t, "PriceCoin", Tex("coin", 40, 40), ANCHOR.CENTER, 80f, -10f, false);
		stage.priceText = Label(t, "Price", "", ANCHOR.CENTER, 160f, -10f);
		stage.actionButton = Button(t, "ActionButton", Tex("button_action", 220, 80), ANCHOR.CENTER, 150f, -100f);
		stage.buyButtonText = Label(t, "ActionText", "", ANCHOR.CENTER, 150f, -100f);
	}

	static GUIWrapper[] Stars(Transform t, string name, float y)
	{
		GUIWrapper[] stars = new GUIWrapper[5];
		Texture2D empty = Tex("star_empty", 24, 24);
		for (int i = 0; i < 5; i++) stars[i] = Button(t, name + (i + 1), empty, ANCHOR.LEFT, 260f + 30f * i, y - 70f, false);
		return stars;
	}
}
