/// <summary>
/// Price and player level needed to buy one stage upgrade level.
/// </summary>
public class StageUpgradeInfo
{
	public int price;
	public int requiredLevel;
	
	public StageUpgradeInfo(int _price, int _requiredLevel)
	{
		price = _price;
		requiredLevel = _requiredLevel;
	}
}
