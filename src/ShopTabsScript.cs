/*
 * Shop tab bar: each tab's tap listener asks InitShopGUI to switch screens, and the static
 * CurrentGUI setter marks the active tab. The setter reaches the widgets through a static instance
 * assigned in Awake, so it works only after that Awake has run.
 */
using UnityEngine;

public class ShopTabsScript : MonoBehaviour
{

	public GUIWrapper gadgetsTab;
	public GUIWrapper gadgetsTabText;
	public GUIWrapper stageTab;
	public GUIWrapper stageTabText;
	public GUIWrapper cowsTab;
	public GUIWrapper cowsTabText;
	public GUIWrapper achievementsTab;

	private class TabButtonListener : OnGUITapListener
	{

		private ShopTabsScript parent;
		private SHOP_GUI tabGUI;
		
		public TabButtonListener (ShopTabsScript _p, SHOP_GUI tabGUI)
		{
			this.parent = _p;
			this.tabGUI = tabGUI;
		}
		
		public void onClickButton (GUIWrapper button)
		{
			InitShopGUI.CurrentGUI = tabGUI;
		}

	}

	/// <summary>
	/// Assigned in Awake so the static CurrentGUI setter can reach the tab widgets; the most
	/// recently awakened instance is the one used.
	/// </summary>
	private static ShopTabsScript instance;
	private SHOP_GUI currentGUI;

	void Awake() {
		
		instance = this;
		
	}

	void Start ()
	{
		
		gadgetsTab.listener = new TabButtonListener (this, SHOP_GUI.gadgets);
		stageTab.listener = new TabButtonListener (this, SHOP_GUI.stage);
		cowsTab.listener = new TabButtonListener (this, SHOP_GUI.cows);
		achievementsTab.listener = new TabButtonListener (this, SHOP_GUI.achievements);

	}



	public static SHOP_GUI CurrentGUI {

		set {

			// The tab labels are localized again on every switch.
			instance.gadgetsTabText.SetText = Messages.localize (MESSAGE.MENU_GADGETS);
			instance.stageTabText.SetText = Messages.localize (MESSAGE.MENU_STAGES);
			instance.cowsTabText.SetText = Messages.localize (MESSAGE.MENU_COWS);

			instance.currentGUI = value;

			GUIWrapper tab = null;
			// Only the four tab screens map to a tab here.
			switch (instance.currentGUI) {
			case SHOP_GUI.gadgets:
				tab = instance.gadgetsTab;
				break;
			case SHOP_GUI.stage:
				tab = instance.stageTab;
				break;
			case SHOP_GUI.cows:
				tab = instance.cowsTab;
				break;
			case SHOP_GUI.achievements:
				tab = instance.achievementsTab;
				break;
			}

			// The active tab shows its secondary texture and ignores taps, so tapping it again
			// does nothing.
			tab.SetTexture = tab.secondaryTexture;
			tab.touchable = false;
		}

	}

}
