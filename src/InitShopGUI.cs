using UnityEngine;

/// <summary>
/// Holds one GUI per SHOP_GUI value and switches between them; opens on ShopData.shopGUI.
/// The purchase GUI has no tab, so its tab bar keeps the last tab selected.
/// </summary>
public class InitShopGUI : MonoBehaviour
{
	public GUIManager[] guis;
	public AudioSource buySound;
	public AudioSource clickSound;
	
	private static InitShopGUI instance;
	private static SHOP_GUI selectedTabGUI;
	
	public static SHOP_GUI SelectedTabGUI
	{
		get { return selectedTabGUI; }
	}
	
	public static SHOP_GUI CurrentGUI
	{
		set
		{
			if (value != SHOP_GUI.purchase) selectedTabGUI = value;
			GUIManager.setGUI(instance.guis[(int)value]);
			ShopTabsScript.CurrentGUI = selectedTabGUI;
		}
	}
	
	public static void PlayBuy()
	{
		instance.buySound.Play();
	}
	
	public static void PlayClick()
	{
		instance.clickSound.Play();
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		CurrentGUI = ShopData.shopGUI;
	}
}
