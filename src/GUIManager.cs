using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Singleton that owns every GUIWrapper under it and routes the first touch or the left mouse
/// button to them. It also handles drag groups, horizontal swipes and a dialog layer.
/// </summary>
public class GUIManager : MonoBehaviour
{
	[HideInInspector]
	public static OnGestureListener gestureListener = null;
	
	public static GUIStyle gStyle = new GUIStyle();
	
	public bool disableByColor;
	
	public Color disableColor;
	
	private bool isReady;
	
	private bool touched;
	
	private bool dragged;
	
	private bool voidTouch;
	
	private Vector2 lastTouchPosition;
	
	private Vector2 firstTouchPosition;
	
	private DragGroup[] dGroups;
	
	private DragGroup currentDragged;
	
	private GUIWrapper[] guiElems;
	
	private Transform dynamicGUIRoot;

	private GUIWrapper[] dynamicGUIElems;

	private GUIWrapper blockButton;

	private GUIWrapper[] selectedGroupElem;
	
	private int[] guiElemsByGroup;
	
	private float minDistToDrag = 30f;
	
	private float dirToChange = 1f;
	
	private Resolution lastResolution;
	
	private static float minIncToGesture = 60f;

	private GUIWrapper beginTouchElem;

	private Transform dialogParent;

	private GUIWrapper[] dialogElems;

	[HideInInspector]
	public bool bDialog;

	public bool awakeRefresh = true;


	private static GUIManager instance = null;
	
	public static GUIManager Instance
	{
		get
		{
			return GUIManager.instance;
		}
	}
	
	public static bool IsReady
	{
		get
		{
			return GUIManager.instance.isReady;
		}
	}
	
	/// <summary>
	/// Destroy is deferred, so the old GUI lives until the end of the frame. The clone's Awake also
	/// assigns instance.
	/// </summary>
	public static void setGUI(GUIManager newGUI)
	{
		if (GUIManager.instance != null)
		{
			UnityEngine.Object.Destroy(GUIManager.instance.gameObject);
		}
		GUIManager.instance = (UnityEngine.Object.Instantiate(newGUI) as GUIManager);
	}
	
	/// <summary>
	/// The clone is made before the old object is destroyed, so it copies the current state.
	/// </summary>
	public static void resetGUI()
	{
		GUIManager oldG = GUIManager.instance;
		GUIManager.instance = (UnityEngine.Object.Instantiate(GUIManager.instance)
			                              as GUIManager);
		UnityEngine.Object.Destroy(oldG.gameObject);
	}
	
	public static float DirToChange
	{
		get
		{
			return GUIManager.instance.dirToChange;
		}
	}
	
	/// <summary>
	/// Reading this clears the flag, so each touch that hit nothing is reported once.
	/// </summary>
	public static bool isVoidTouched
	{
		get
		{
			bool result = GUIManager.instance.voidTouch;
			GUIManager.instance.voidTouch = false;
			return result;
		}
	}

	public static bool isTouched 
	{
		get
		{
			return GUIManager.instance.touched;
		}
	}

	/// <summary>
	/// Replaces any previous dynamic GUI, then sorts its elements by descending position.z.
	/// </summary>
	private void addDynamicGUI(Transform guiPrefab)
	{
		this.removeDynamicGUI();
		this.dynamicGUIRoot = (UnityEngine.Object.Instantiate(guiPrefab)
			    as Transform);
		this.dynamicGUIElems = this.dynamicGUIRoot.GetComponentsInChildren<GUIWrapper>();
		GUIWrapper[] array = this.dynamicGUIElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			GUITexture component = gUIWrapper.GetComponent<GUITexture>();
			gUIWrapper.isGuiTexture = (component != null);
			gUIWrapper.iniGUIContent();
			gUIWrapper.invalidate(false);
		}
		GUIWrapper[] array2 = this.dynamicGUIElems;
		for (int j = 0; j < array2.Length; j++)
		{
			GUIWrapper gUIWrapper2 = array2[j];
			gUIWrapper2.updateScale();
			gUIWrapper2.updatePosition();
		}
		int num = this.dynamicGUIElems.Length;
		for (int k = 0; k < num - 1; k++)
		{
			for (int l = k + 1; l < num; l++)
			{
				if (this.dynamicGUIElems[l].position.z > this.dynamicGUIElems[k].position.z)
				{
					GUIWrapper gUIWrapper3 = this.dynamicGUIElems[k];
					this.dynamicGUIElems[k] = this.dynamicGUIElems[l];
					this.dynamicGUIElems[l] = gUIWrapper3;
				}
			}
		}
	}
	
	private void removeDynamicGUI()
	{
		if (this.dynamicGUIRoot != null)
		{
			UnityEngine.Object.Destroy(this.dynamicGUIRoot.gameObject);
		}
	}
	
	/// <summary>
	/// groupID 0 means no group. Groups 1 and up index selectedGroupElem at groupID - 1, and
	/// selecting deselects the rest of that group only.
	/// </summary>
	public static GUIWrapper SelectElement
	{
		set
		{
			if (value.groupID > 0)
			{
				GUIManager.resetGroupSelection(value.groupID);
				GUIManager.instance.selectedGroupElem[value.groupID - 1] = value;
			}
			value.Selected = true;
		}
	}

	/// <summary>
	/// The entry stays null until an element of that group has been selected.
	/// </summary>
	public static GUIWrapper getGroupSelectedElem(int groupID)
	{
		return GUIManager.instance.selectedGroupElem[groupID - 1];
	}
	
	public static int getGroupSelectedElemID(int groupID)
	{
		return GUIManager.instance.selectedGroupElem[groupID - 1].elemID;
	}

	public static int getGroupSize(int groupID)
	{
		return GUIManager.instance.guiElemsByGroup[groupID - 1];
	}

	/// <summary>
	/// The array size comes from counts taken in refresh, so group IDs must not change after it.
	/// </summary>
	public static GUIWrapper[] getGroupElements(int groupID)
	{
		GUIWrapper[] array = new GUIWrapper[GUIManager.getGroupSize(groupID)];
		int num = 0;
		GUIWrapper[] array2 = GUIManager.instance.guiElems;
		for (int i = 0; i < array2.Length; i++)
		{
			GUIWrapper gUIWrapper = array2[i];
			if (gUIWrapper.groupID == groupID)
			{
				array[num++] = gUIWrapper;
			}
		}
		return array;
	}
	
	/// <summary>
	/// If several elements share elemID, each one is selected and the last becomes the group's
	/// selection.
	/// </summary>
	public static void setGroupSelectedElemID(int groupID, int elemID)
	{
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.groupID == groupID && gUIWrapper.elemID == elemID)
			{
				GUIManager.SelectElement = gUIWrapper;
			}
		}
	}
	
	public static void setGroupEnable(int groupID, bool enabled)
	{
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.groupID == groupID)
			{
				gUIWrapper.Visible = enabled;
			}
		}
	}
	
	public static void setGroupInvalidate(int groupID)
	{
		int num = 0;
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.groupID == groupID)
			{
				gUIWrapper.invalidate(false);
				num++;
			}
		}
	}
	
	public static void resetGroupSelection(int groupID)
	{
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.groupID == groupID && gUIWrapper.Selected)
			{
				gUIWrapper.Selected = false;
			}
		}
	}
	
	/// <summary>
	/// Walks parent links depth-first, calling the parameterless invalidate on each.
	/// </summary>
	public static void setHierarchyInvalidate(GUIWrapper elem)
	{
		elem.invalidate();
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.parent == elem)
			{
				GUIManager.setHierarchyInvalidate(gUIWrapper);
			}
		}
	}
	
	public static void setHierarchyVisible(GUIWrapper elem, bool value)
	{
		elem.Visible = value;
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.parent == elem)
			{
				GUIManager.setHierarchyVisible(gUIWrapper, value);
			}
		}
	}
	
	/// <summary>
	/// Counts elem and its direct children only, not deeper descendants.
	/// </summary>
	public static int getHierarchySize(GUIWrapper elem)
	{
		int num = 0;
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper == elem || gUIWrapper.parent == elem)
			{
				num++;
			}
		}
		return num;
	}

	public static GUIWrapper[] getHierarchyElements(GUIWrapper elem)
	{
		GUIWrapper[] array = new GUIWrapper[GUIManager.getHierarchySize(elem)];
		int num = 0;
		GUIWrapper[] array2 = GUIManager.instance.guiElems;
		for (int i = 0; i < array2.Length; i++)
		{
			GUIWrapper gUIWrapper = array2[i];
			if (gUIWrapper == elem || gUIWrapper.parent == elem)
			{
				array[num++] = gUIWrapper;
			}
		}
		return array;
	}
	
	/// <summary>
	/// With disableByColor, elements are tinted instead of hidden, and enabling restores their own
	/// color. Elements with excludeDisable are never touched.
	/// </summary>
	public static bool GUIEnable
	{
		set
		{
			GUIWrapper[] array = GUIManager.instance.guiElems;
			for (int i = 0; i < array.Length; i++)
			{
				GUIWrapper gUIWrapper = array[i];
				if (!gUIWrapper.excludeDisable)
				{
					if (GUIManager.instance.disableByColor)
					{
						if (value)
						{
							gUIWrapper.SetColor = gUIWrapper.color;
						}
						else
						{
							gUIWrapper.SetColor = GUIManager.instance.disableColor;
						}
					}
					else
					{
						gUIWrapper.Visible = value;
					}
				}
			}
		}
	}
	
	public static void invalidate()
	{
		GUIWrapper[] array = GUIManager.instance.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			gUIWrapper.invalidate(false);
		}
	}

	public void manualAwake()
	{
		this.refresh();
	}

	/// <summary>
	/// Rebuilds all element lists. Afterwards the dialog elements are hidden and bDialog is false.
	/// </summary>
	public void refresh(){

		this.dialogParent = base.transform.Find("Dialog");
		this.bDialog = false;
		GUIDialog = true;

		this.guiElems = base.transform.GetComponentsInChildren<GUIWrapper>();
		this.dGroups = base.transform.GetComponentsInChildren<DragGroup>();
		int num = 0;
		int num2 = 0;
		GUIWrapper[] array = this.guiElems;
		for (int i = 0; i < array.Length; i++)
		{
			GUIWrapper gUIWrapper = array[i];
			if (gUIWrapper.groupID > num)
			{
				num = gUIWrapper.groupID;
			}
			// An element belongs to the dialog when any ancestor is the "Dialog" child. With no
			// such child, none are flagged.
			for(var tr = gUIWrapper.transform.parent; tr != null; tr = tr.parent){
				if(tr == this.dialogParent){
					gUIWrapper.dialogElem = true;
					num2++;
					break;
				}
			}
			GUITexture component = gUIWrapper.GetComponent<GUITexture>();
			gUIWrapper.isGuiTexture = (component != null);
			gUIWrapper.iniGUIContent();
			gUIWrapper.invalidate(false);
		}
		// Selections for group IDs that still exist are kept, and those above the new highest ID
		// are dropped.
		if (this.selectedGroupElem == null)
		{
			this.selectedGroupElem = new GUIWrapper[num];
		}
		else
		{
			GUIWrapper[] array2 = new GUIWrapper[num];
			int num3;
			if (num > this.selectedGroupElem.Length)
			{
				num3 = this.selectedGroupElem.Length;
			}
			else
			{
				num3 = num;
			}
			for (int i = 0; i < num3; i++)
			{
				array2[i] = this.selectedGroupElem[i];
			}
			this.selectedGroupElem = array2;
		}
		this.guiElemsByGroup = new int[num];
		this.dialogElems = new GUIWrapper[num2];
		int x = 0;
		GUIWrapper[] array3 = this.guiElems;
		for (int i = 0; i < array3.Length; i++)
		{
			GUIWrapper gUIWrapper2 = array3[i];
			if (gUIWrapper2.groupID > 0)
			{
				this.guiElemsByGroup[gUIWrapper2.groupID - 1]++;
			}
			if(gUIWrapper2.dialogElem){
				this.dialogElems[x++] = gUIWrapper2;
			}
		}
		GUIWrapper[] array4 = this.guiElems;
		for (int i = 0; i < array4.Length; i++)
		{
			GUIWrapper gUIWrapper3 = array4[i];
			gUIWrapper3.updateScale();
			gUIWrapper3.updatePosition();
		}
		// Sorts by descending local z. Touch handling walks this order, so higher-z elements are
		// checked first.
		int num4 = this.guiElems.Length;
		for (int i = 0; i < num4 - 1; i++)
		{
			for (int j = i + 1; j < num4; j++)
			{
				if (this.guiElems[j].transform.localPosition.z > this.guiElems[i].transform.localPosition.z)
				{
					GUIWrapper gUIWrapper4 = this.guiElems[i];
					this.guiElems[i] = this.guiElems[j];
					this.guiElems[j] = gUIWrapper4;
				}
			}
		}
		// init reads group counts and element positions, so it must follow the steps above.
		DragGroup[] array5 = this.dGroups;
		for (int i = 0; i < array5.Length; i++)
		{
			DragGroup dragGroup = array5[i];
			dragGroup.init();
		}
		GUIDialog = false;
		// Set last, because DragGroup.Update waits on IsReady.
		this.isReady = true;
	}

	public void showDialog(bool value){
		if(this.dialogElems != null && this.dialogElems.Length > 0){
			this.bDialog = value;

			foreach(GUIWrapper g in this.dialogElems){
				g.Visible = value;
			}
		}
	}

	public static bool GUIDialog
	{
		get
		{
			return GUIManager.instance.bDialog;
		}
		set
		{
			GUIManager.instance.showDialog(value);
		}
	}


	private void Awake()
	{
		GUIManager.instance = this;
		// The root is reset to origin, identity rotation and unit scale when it wakes.
		base.transform.position = Vector3.zero;
		base.transform.rotation = Quaternion.identity;
		base.transform.localScale = Vector3.one;
		if (this.awakeRefresh)
		{
			this.manualAwake();
		}
	}
	
	private void Start()
	{
		// Done once in Start. With ScaleBase 2, a threshold of 30 becomes 15.
		this.minDistToDrag /= GUIWrapper.ScaleBase;
		this.currentDragged = null;
		this.touched = (this.dragged = (this.voidTouch = false));
		this.beginTouchElem = null;
	}
	
	private void Update()
	{
		// The first touch wins over the mouse. Without a press or release, the mouse counts as
		// Stationary.
		Vector2 zero = Vector2.zero;
		TouchPhase touchPhase = TouchPhase.Canceled;
		if (Input.touchCount > 0)
		{
			zero = Input.touches[0].position;
			touchPhase = Input.touches[0].phase;
			if (touchPhase == TouchPhase.Ended)
			{
				zero += Input.touches[0].deltaPosition;
			}
		}
		else
		{
			zero = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				touchPhase = TouchPhase.Began;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				touchPhase = TouchPhase.Ended;
			}
			else
			{
				touchPhase = TouchPhase.Stationary;
			}
		}
		if (this.touched) 
		{
			Vector2 vector = zero - this.lastTouchPosition;
			this.lastTouchPosition = zero;
			Vector2 vector2 = zero - this.firstTouchPosition;
			float magnitude = vector2.magnitude;
			// Dragging needs a drag group selected at Began and total travel over minDistToDrag,
			// and it lasts until release.
			if (this.currentDragged != null && magnitude > this.minDistToDrag)
			{
				this.dragged = true;
			}
			if (this.dragged)
			{
				this.currentDragged.scroll(vector.x, vector.y);
			}


			// Uses the per-frame move, not the total. A jump over 60 pixels fires the gesture and
			// ends the touch, so its release goes unhandled.
			if(!this.bDialog && Mathf.Abs(vector.x) > GUIManager.minIncToGesture){

				if(vector.x < 0.0f){
					if(GUIManager.gestureListener != null){
						GUIManager.gestureListener.onGestureLeft();
					}
					this.dirToChange = -1f;
				}
				else{
					if(GUIManager.gestureListener != null){
						GUIManager.gestureListener.onGestureRight();
					}
					this.dirToChange = 1f;
				}
				this.touched = (this.dragged = false);
			}
			// A touch canceled by the system ends with no click.
			if (touchPhase == TouchPhase.Canceled)
			{
				this.currentDragged = null;
				this.touched = (this.dragged = false);
				this.beginTouchElem = null;
			}
			// A click fires only with no drag and a release inside the element that was selected
			// with a listener at Began. Every other eligible element is deselected.
			if (touchPhase == TouchPhase.Ended)
			{
				bool flag = true;
				GUIWrapper gUIWrapper = null;
				GUIWrapper[] array = this.guiElems;
				for (int i = 0; i < array.Length; i++)
				{
					GUIWrapper gUIWrapper2 = array[i];
					if (gUIWrapper2.Visible){
						// While a dialog shows, only dialog elements respond, and otherwise only
						// non-dialog ones do.
						var dlg = bDialog ^ gUIWrapper2.dialogElem;
						if (gUIWrapper2.touchable && !dlg)
						{
							bool hit = false;
							if (!this.dragged)
							{
								Rect screenRect = gUIWrapper2.ScreenRect;
								if (screenRect.Contains(zero))
								{
									if (gUIWrapper2.listener != null)
									{
										if (gUIWrapper2 == this.beginTouchElem)
										{
											gUIWrapper2.listener.onClickButton(gUIWrapper2);
										}
										gUIWrapper2.Selected = false;
									}
									else
									{
										gUIWrapper2.Selected = false;
									}
									flag = false;
									hit = true;
								}
							}
							if (!hit)
							{
								gUIWrapper2.Selected = false;
							}
						}
					}
					// Ends true only if no element was hit. With no elements it keeps its old
					// value.
					this.voidTouch = flag;
				}
				this.currentDragged = null;
				this.touched = (this.dragged = false);
				this.beginTouchElem = null;
			}
		}
		else if (touchPhase == TouchPhase.Began)
		{
			this.firstTouchPosition = (this.lastTouchPosition = zero);
			this.currentDragged = null;
			this.touched = true;
			this.dragged = false;
			this.beginTouchElem = null;
			// When blockButton is set, a press clears all selections and can select only that
			// button.
			if (this.blockButton == null)
			{
				GUIWrapper[] array2 = this.guiElems;
				for (int i = 0; i < array2.Length; i++)
				{
					GUIWrapper gUIWrapper3 = array2[i];
					if (gUIWrapper3.Visible)
					{
						var dlg = bDialog ^ gUIWrapper3.dialogElem;
						if (!dlg && gUIWrapper3.touchable)
						{
							Rect screenRect2 = gUIWrapper3.ScreenRect;
							if (screenRect2.Contains(zero))
							{
								if (!gUIWrapper3.Selected)
								{
									gUIWrapper3.Selected = true;
								}
							}
							else if (gUIWrapper3.Selected)
							{
								gUIWrapper3.Selected = false;
							}
						}
					}
				}
			}
			else
			{
				GUIWrapper[] array3 = this.guiElems;
				for (int i = 0; i < array3.Length; i++)
				{
					GUIWrapper gUIWrapper4 = array3[i];
					gUIWrapper4.Selected = false;
				}
				if (this.blockButton.Visible){
					var dlg = bDialog ^ this.blockButton.dialogElem;
					if (!dlg && this.blockButton.touchable)
					{
						if (this.blockButton.ScreenRect.Contains(zero))
						{
							if (!this.blockButton.Selected)
							{
								this.blockButton.Selected = true;
							}
						}
						else if (this.blockButton.Selected)
						{
							this.blockButton.Selected = false;
						}
					}
				}
			}
			// This takes the first visible selected element with a listener, in descending z
			// order.
			if (this.beginTouchElem == null)
			{
				GUIWrapper[] array4 = this.guiElems;
				for (int i = 0; i < array4.Length; i++)
				{
					GUIWrapper gUIWrapper5 = array4[i];
					if (gUIWrapper5.Visible && gUIWrapper5.Selected && gUIWrapper5.listener != null)
					{
						this.beginTouchElem = gUIWrapper5;
						break;
					}
				}
			}
			DragGroup[] array5 = this.dGroups;
			for (int i = 0; i < array5.Length; i++)
			{
				DragGroup dragGroup = array5[i];
				if (dragGroup.guiWrapper.Selected)
				{
					this.currentDragged = dragGroup;
					break;
				}
			}
		}
		// lastResolution starts at zero, so this also runs on the first frame.
		if (Screen.width != this.lastResolution.width || Screen.height != this.lastResolution.height)
		{
			GUIManager.invalidate();
			DragGroup[] array6 = this.dGroups;
			for (int i = 0; i < array6.Length; i++)
			{
				DragGroup dragGroup2 = array6[i];
				dragGroup2.resize();
			}
			this.lastResolution.width = Screen.width;
			this.lastResolution.height = Screen.height;
		}
	}
}
