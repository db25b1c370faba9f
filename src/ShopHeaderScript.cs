using UnityEngine;

/// <summary>
/// The shop's header: the player's coins.
/// </summary>
public class ShopHeaderScript : MonoBehaviour
{
	public GUIWrapper coins;
	
	private static ShopHeaderScript instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		Update();
	}
	
	public static void Update()
	{
		instance.coins.SetText = ApplicationPrefs.Money.ToString();
	}
}
