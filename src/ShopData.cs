/// <summary>
/// The tab the shop opens on, set before the shop scene loads.
/// </summary>
public static class ShopData
{
	public static SHOP_GUI shopGUI;
}
