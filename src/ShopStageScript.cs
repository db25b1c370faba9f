/*
 * Stage upgrade panel with three upgrade tracks (launch, bumpers, money lucky), each shown as a
 * button, a selection frame and a row of stars. initShop wires the tap listeners, draws stars for
 * the saved upgrade levels, and selects LAUNCH. Selecting a track reads its level from
 * ApplicationPrefs and the next entry of its StageUpgradeData table, then shows a description and
 * either a level requirement or an upgrade price. The action button buys the next level, raises
 * the saved counter, and refreshes the stars and the selection.
 */
using UnityEngine;

public class ShopStageScript : ShopScript
{

	public GUIWrapper launchButton;
	public GUIWrapper launchFrame;

	public GUIWrapper bumpersButton;
	public GUIWrapper bumpersFrame;

	public GUIWrapper moneyLuckyButton;
	public GUIWrapper moneyLuckyFrame;

	public GUIWrapper[] launchStars;
	public GUIWrapper[] bumpersStars;
	public GUIWrapper[] moneyLuckyStars;

	public Texture2D filledStarTexture;
	
	public enum UpgradeButton
	{
		LAUNCH,
		BUMPERS,
		MONEY_LUCKY
	}

	private static ShopStageScript instance;

	private UpgradeButton selectedButton;

	protected override void initShop ()
	{

		actionButton.listener = new ActionButtonListener (this);
		
		launchButton.listener = new UpgradeButtonListener (this, UpgradeButton.LAUNCH);
		bumpersButton.listener = new UpgradeButtonListener (this, UpgradeButton.BUMPERS);
		moneyLuckyButton.listener = new UpgradeButtonListener (this, UpgradeButton.MONEY_LUCKY);

		hideFrames ();

		fillStars (UpgradeButton.LAUNCH);
		fillStars (UpgradeButton.BUMPERS);
		fillStars (UpgradeButton.MONEY_LUCKY);
		// The base setup forces showInfo mode, and setSelectedButton below then replaces it with
		// the selected track's actual mode.
		base.initShop ();
		
		setSelectedButton (UpgradeButton.LAUNCH);

	}
	
	public void setSelectedButton (UpgradeButton button)
	{
		selectedButton = button;
		StageUpgradeInfo[] info = null;
		
		int currentLevelUpgrade = 0;
		int requiredLevel = 0;
		int price = 0;
		
		hideFrames ();
		
		switch (selectedButton) {
		case UpgradeButton.LAUNCH:
			currentLevelUpgrade = ApplicationPrefs.LaunchUpgrade;
			info = StageUpgradeData.launchUpgradeInfo;
			launchFrame.Visible = true;
			break;
		case UpgradeButton.BUMPERS:
			currentLevelUpgrade = ApplicationPrefs.BumperUpgrade;
			info = StageUpgradeData.bumperUpgradeInfo;
			bumpersFrame.Visible = true;
			break;
		case UpgradeButton.MONEY_LUCKY:
			currentLevelUpgrade = ApplicationPrefs.MoneyLuckyUpgrade;
			info = StageUpgradeData.moneyLuckyUpgradeInfo;
			moneyLuckyFrame.Visible = true;
			break;
		}
		
		// Level 5 is the cap: no price is shown and the action button stays hidden.
		if (currentLevelUpgrade >= 5) {
			showDescription (Messages.localize (MESSAGE.STAGE_UPGRADE_LIMIT));
			showRequirements (string.Empty);
			setMode (shopMode.showInfo);

		
		} else {
			// The table is indexed by the level to reach, so at level 2 the entry at index 3 gives
			// the required player level and the price.
			requiredLevel = info [currentLevelUpgrade + 1].requiredLevel;
			price = info [currentLevelUpgrade + 1].price;

			// The message key is built from the enum name, e.g. STAGE_UPGRADE_DESC_BUMPERS;
			// Enum.Parse throws if MESSAGE has no such member.
			MESSAGE description_msg = (MESSAGE)System.Enum.Parse (
				typeof(MESSAGE),
			                                        "STAGE_UPGRADE_DESC_" + button);
			string description = Messages.localize (description_msg);

			showDescription(description);
			
			// The upgrade is offered only once the player's level reaches the entry's requirement;
			// until then the need-level text replaces the price.
			if (ApplicationPrefs.Level >= requiredLevel) {
				showRequirements (string.Empty);
				setPrice (price);
				setMode (shopMode.upgrade);
			} else {
			
				string custom_message = Messages.localize (MESSAGE.BUTTON_NEED) + " "
				                    + string.Format (Messages.localize (MESSAGE.SHOP_NEED_LEVEL), requiredLevel);
				showRequirements (custom_message);
				setMode (shopMode.showInfo);
			}
		}
	}
	
	public void hideFrames ()
	{
		launchFrame.Visible = false;
		bumpersFrame.Visible = false;
		moneyLuckyFrame.Visible = false;
	}
	
	public void fillStars (UpgradeButton button)
	{
		
		int upgrade = 0;
		GUIWrapper[] stars = null;
		
		switch (button) {
		case UpgradeButton.LAUNCH:
			upgrade = ApplicationPrefs.LaunchUpgrade;
			stars = launchStars;
			break;
		case UpgradeButton.BUMPERS:
			upgrade = ApplicationPrefs.BumperUpgrade;
			stars = bumpersStars;
			break;
		case UpgradeButton.MONEY_LUCKY:
			upgrade = ApplicationPrefs.MoneyLuckyUpgrade;
			stars = moneyLuckyStars;
			break;
		}
		
		// Fills the smallest of stars.Length, 5 and upgrade; stars past that count keep whatever
		// texture they already have.
		for (int i = 0; i < stars.Length && (i < 5 && i < upgrade); i++)
			stars [i].SetTexture = filledStarTexture;
		
	}
	
	public override void action ()
	{
		// The counter is raised before base.action charges the price that setSelectedButton stored
		// for this next level.
		if (hasEnoughMoney ()) {
			switch (selectedButton) {
			case UpgradeButton.LAUNCH:
				ApplicationPrefs.LaunchUpgrade++;
				break;
			case UpgradeButton.BUMPERS:
				ApplicationPrefs.BumperUpgrade++;
				break;
			case UpgradeButton.MONEY_LUCKY:
				ApplicationPrefs.MoneyLuckyUpgrade++;
				break;
			}
			base.action ();
			fillStars (selectedButton);
			setMode (shopMode.showInfo);
			// Selecting the track again loads the following level's price and requirement, or the
			// cap message once level 5 is reached.
			setSelectedButton (selectedButton);
		}
	}

	private class ActionButtonListener : OnGUITapListener
	{

		private ShopStageScript parent;
		
		public ActionButtonListener (ShopStageScript _p)
		{
			this.parent = _p;
		}
		
		public void onClickButton (GUIWrapper button)
		{
			parent.action ();
		}

	}

	private class UpgradeButtonListener : OnGUITapListener
	{
		private ShopStageScript parent;
		private UpgradeButton upgradeButton;
		
		public UpgradeButtonListener (ShopStageScript _p, UpgradeButton button)
		{
			this.parent = _p;
			this.upgradeButton = button;
		}
		
		public void onClickButton (GUIWrapper button)
		{
			// Plays a click, then rebuilds the panel for the tapped track.
			InitShopGUI.PlayClick ();
			parent.setSelectedButton (upgradeButton);
		}
		
	}

}
