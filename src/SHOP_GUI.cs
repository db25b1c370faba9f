/// <summary>
/// Shop screens; tab taps and a failed money check switch between them through
/// InitShopGUI.CurrentGUI.
/// </summary>
public enum SHOP_GUI
{
	gadgets,
	stage,
	cows,
	achievements,
	purchase
}
