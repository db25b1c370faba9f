using UnityEngine;

public class ItemLauncherScript : MonoBehaviour
{
	//	ID RELATED TO CATEGORY
	public ItemCategory itemID;
	
	//	NUMBER OF ITEMS
	private int nItems;
	
	//	LVL RELATED TO ELEMENT
	private int nLevel;
	
	public ItemAssets[] itemAssets;
	
	public GUIWrapper guiWrapper;
	
	public GUIWrapper controller;
	
	private void enable(bool enable)
	{
		// Same grey either way; an empty stock halves the alpha.
		guiWrapper.SetColor = enable ? new Color(0.5f,0.5f,0.5f,0.5f):new Color(0.5f,0.5f,0.5f,0.25f);
		guiWrapper.touchable = enable;
	}
	
	/// <summary>
	/// Rereads stock and level from ApplicationPrefs, so the stored amount is what persists between
	/// resets.
	/// </summary>
	public void reset()
	{
		//	READ PREFERENCES
		nItems = ApplicationPrefs.getItemAmount(itemID);
		// The level indexes itemAssets and must be below its length.
		nLevel = ApplicationPrefs.getItemEquipped(itemID);
		
		//	CONFIGURE ITEM AND CONTROLLER
		enable(nItems > 0);
		
		//	CONFIGURE ICON
		guiWrapper.primaryTexture = itemAssets[nLevel].button0;
		guiWrapper.secondaryTexture = itemAssets[nLevel].button1;
		guiWrapper.SetTexture = guiWrapper.primaryTexture;
				
		//	CONFIGURE CONTROLLER
		controller.SetText = "x"+nItems;
	}
	
	void Start()
	{
		OnGUITapListener listener = new ItemLauncherListener(this);
		guiWrapper.listener = listener;
	}
	
	/// <summary>
	/// Keeps the launcher so taps reach its private stock and level.
	/// </summary>
	private class ItemLauncherListener : OnGUITapListener
	{
		ItemLauncherScript iL;
		
		public ItemLauncherListener(ItemLauncherScript il)
		{
			iL = il;
		}
		
		public void onClickButton(GUIWrapper button)
		{
			// Taps with no stock do nothing.
			if(iL.nItems > 0)
			{
				//	PLAY A MOO
				CowScript.Instance.playMoo();
				
				//	PLAY ANIMATION
				CowScript.Instance.faceAnimator.Play("FaceGrab");
				
				//	THROW ITEM
				GUIManager.GUIEnable = false;
				// The GUI was just disabled and stays off until the item's destroyJoint re-enables
				// it. Parented to the cow, the clone attaches itself in its Start.
				Transform clone = Instantiate(iL.itemAssets[iL.nLevel].prefab) as Transform;
				clone.parent = CowScript.Instance.transform;
				
				//	DECREMENT STOCK
				iL.nItems--;
				
				//	UPDATE NUMBER OF USES
				if(iL.nItems == 0)
				{
					iL.enable(false);
				}
				
				//	UPDATE CONTROLLER
				iL.controller.SetText = "x"+iL.nItems;
				
				//	DECREMENT USES
				ApplicationPrefs.itemUsed();
			}
		}
	}
}
