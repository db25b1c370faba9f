/*
 * Base class for a shop panel that shows an item's name, description, requirements and price, and
 * drives one action button. Awake calls the onAwake hook, and Start runs initShop, which starts in
 * info mode, then refreshes the header. setMode picks the button label, and through
 * setActionButton it decides which widgets are shown. action charges the stored price against
 * ApplicationPrefs.Money, and hasEnoughMoney is the check subclasses run before calling it.
 */
using UnityEngine;

public abstract class ShopScript : MonoBehaviour
{
	public GUIWrapper name;
	public GUIWrapper description;
	public GUIWrapper requirements;
	
	public GUIWrapper actionButton;
	public GUIWrapper buyButtonText;
	
	public GUIWrapper coin;
	public GUIWrapper priceText;
	
	public enum shopMode {
		buy,
		upgrade,
		showInfo,
	}
	
	protected int price;
	protected shopMode mode;

	void Awake(){
		
		onAwake();
		
	}

	protected virtual void onAwake ()
	{
	}

	protected virtual void initShop ()
	{
		
		setMode (shopMode.showInfo);
		setActionButton (mode);
		// Matches the tab bar's highlight to whichever tab InitShopGUI has selected.
		ShopTabsScript.CurrentGUI = InitShopGUI.SelectedTabGUI;

	}
	
	// Use this for initialization
	void Start ()
	{
		
		initShop ();
		ShopHeaderScript.Update ();
		
	}

	public void setMode (shopMode mode)
	{
		this.mode = mode;
		// In showInfo mode the label is left unchanged, because setActionButton hides the button
		// in that mode.
		switch (mode) {
		case shopMode.buy:
			buyButtonText.SetText = Messages.localize (MESSAGE.BUTTON_BUY);
			break;
		case shopMode.upgrade:
			buyButtonText.SetText = Messages.localize (MESSAGE.BUTTON_UPGRADE);
			break;
		}
		setActionButton (mode);
	}
	
	/// <summary>
	/// Works like setMode(mode) but labels the button with a message the caller chooses.
	/// </summary>
	public void setMode (shopMode mode, MESSAGE msg)
	{
		this.mode = mode;
		switch (mode) {
		case shopMode.buy:
			buyButtonText.SetText = Messages.localize (msg);
			break;
		case shopMode.upgrade:
			buyButtonText.SetText = Messages.localize (msg);
			break;
		}
		setActionButton (mode);
	}
	
	public virtual void showName (string name)
	{
		this.name.SetText = name;
	}
	
	public virtual void showDescription (string description)
	{
		this.description.SetText = description;
	}
	
	public virtual void showRequirements (string requirements)
	{
		this.requirements.SetText = requirements;
	}
	
	
	public void setPrice (int price)
	{
		// hasEnoughMoney checks this stored price and action subtracts it, so set it before
		// switching to buy or upgrade.
		this.price = price;
		this.priceText.SetText = price.ToString ();
	}

	protected void setActionButton (shopMode mode)
	{

		bool money_visible = false;
		bool action_visible = false;
		bool requirements_visible = false;

		switch (mode) {
		case shopMode.showInfo:
			requirements_visible = true;
			break;
		case shopMode.buy:
		case shopMode.upgrade:
			money_visible = true;
			action_visible = true;
			requirements_visible = false;
			break;
		}

		coin.Visible = money_visible;
		priceText.Visible = money_visible;
		actionButton.Visible = action_visible;
		buyButtonText.Visible = action_visible;
		requirements.Visible = requirements_visible;
		// touchable follows visibility, so the button only takes taps while it is shown.
		actionButton.touchable = action_visible;

	}
	
	public bool hasEnoughMoney ()
	{
		// Equal funds count as enough, e.g. 100 coins for a price of 100. When funds are short,
		// the shop switches to the purchase screen and the method returns false.
		if (ApplicationPrefs.Money >= price) {
			return true;
		} else {
			InitShopGUI.CurrentGUI = SHOP_GUI.purchase;
		}
		return false;
	}

	public virtual void action ()
	{	

		// The buy sound plays only in buy or upgrade mode, but the price is subtracted in every
		// mode; ShopStageScript calls this only after hasEnoughMoney succeeds.
		switch (mode) {
		case shopMode.buy:
		case shopMode.upgrade:
			InitShopGUI.PlayBuy ();
			break;
		}

		setMode (shopMode.showInfo);
		ApplicationPrefs.Money -= price;
		ShopHeaderScript.Update ();

	}

}
