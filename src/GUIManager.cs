/*
 * Singleton that owns every GUIWrapper under it and routes input to them. refresh collects the
 * elements, marks those under the "Dialog" child, counts group sizes, sorts by local z and then
 * initializes the drag groups. Update turns the first touch, or the mouse, into a phase. Began
 * selects the elements under the point, Moved scrolls a drag group or raises a swipe, and Ended
 * fires onClickButton on the element pressed at Began. Static helpers act on the current
 * instance's elements by group ID or by parent hierarchy.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Receives left and right swipes. While null, swipes still update dirToChange.
	/// </summary>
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
	
	/// <summary>
	/// Start divides this by GUIWrapper.ScaleBase before it is compared with the touch's total
	/// movement.
	/// </summary>
	private float minDistToDrag = 30f;
	
	/// <summary>
	/// Becomes -1 after a left swipe and 1 after a right swipe.
	/// </summary>
	private float dirToChange = 1f;
	
	private Resolution lastResolution;
	
	/// <summary>
	/// A single frame's horizontal move larger than 60 counts as a swipe.
	/// </summary>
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
	/// The clone's Awake also assigns instance, and the assignment here sets it again to the same
	/// clone.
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
	/// The clone is made before the old object is destroyed, so an instance always exists.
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
	/// Reading this clears it, so it reports a release that hit no element only once.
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
	/// Replaces any earlier dynamic root, then initializes the prefab's wrappers the same way
	/// refresh does.
	/// </summary>
	private void addDynamicGUI(Transform guiPrefab)
	{
		this.removeDynamicGUI();
		this.dynamicGUIRoot = (UnityEngine.Object.Instantiate(guiPrefab)
			    as Transform);
		this.dynamicGUIElems = this.dynamicGUIRoot.GetComponentsInChildren<GUIWrapper>();
		foreach (GUIWrapper g in this.dynamicGUIElems)
		{
			GUITexture component = g.GetComponent<GUITexture>();
			g.isGuiTexture = (component != null);
			g.iniGUIContent();
			g.invalidate(false);
		}
		foreach (GUIWrapper g in this.dynamicGUIElems)
		{
			g.updateScale();
			g.updatePosition();
		}
		// Swap sort by position.z, so the largest z ends up first.
		int count = this.dynamicGUIElems.Length;
		for (int k = 0; k < count - 1; k++)
		{
			for (int l = k + 1; l < count; l++)
			{
				if (this.dynamicGUIElems[l].position.z > this.dynamicGUIElems[k].position.z)
				{
					GUIWrapper swap = this.dynamicGUIElems[k];
					this.dynamicGUIElems[k] = this.dynamicGUIElems[l];
					this.dynamicGUIElems[l] = swap;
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
	/// For groupID above 0, the group's other elements are deselected first and this one is stored,
	/// so one element per group stays selected. Group 0 only sets Selected.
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
	/// Group IDs are 1-based, so group 1 uses slot 0. The result is null until something in the
	/// group has been selected.
	/// </summary>
	public static GUIWrapper getGroupSelectedElem(int groupID)
	{
		return GUIManager.instance.selectedGroupElem[groupID - 1];
	}
	
	/// <summary>
	/// This needs a selection already stored for the group.
	/// </summary>
	public static int getGroupSelectedElemID(int groupID)
	{
		return GUIManager.instance.selectedGroupElem[groupID - 1].elemID;
	}

	public static int getGroupSize(int groupID)
	{
		return GUIManager.instance.guiElemsByGroup[groupID - 1];
	}

	/// <summary>
	/// The array is sized from the counts taken in refresh, so the groups must not have changed
	/// since then.
	/// </summary>
	public static GUIWrapper[] getGroupElements(int groupID)
	{
		GUIWrapper[] elements = new GUIWrapper[GUIManager.getGroupSize(groupID)];
		int count = 0;
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.groupID == groupID)
			{
				elements[count++] = g;
			}
		}
		return elements;
	}
	
	/// <summary>
	/// If several elements share both IDs, each is selected in turn and the last one ends up
	/// selected.
	/// </summary>
	public static void setGroupSelectedElemID(int groupID, int elemID)
	{
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.groupID == groupID && g.elemID == elemID)
			{
				GUIManager.SelectElement = g;
			}
		}
	}
	
	public static void setGroupEnable(int groupID, bool enabled)
	{
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.groupID == groupID)
			{
				g.Visible = enabled;
			}
		}
	}
	
	public static void setGroupInvalidate(int groupID)
	{
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.groupID == groupID)
			{
				g.invalidate(false);
			}
		}
	}
	
	public static void resetGroupSelection(int groupID)
	{
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.groupID == groupID && g.Selected)
			{
				g.Selected = false;
			}
		}
	}
	
	/// <summary>
	/// Depth-first: every level rescans all elements for children whose parent is elem.
	/// </summary>
	public static void setHierarchyInvalidate(GUIWrapper elem)
	{
		elem.invalidate();
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.parent == elem)
			{
				GUIManager.setHierarchyInvalidate(g);
			}
		}
	}
	
	public static void setHierarchyVisible(GUIWrapper elem, bool value)
	{
		elem.Visible = value;
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g.parent == elem)
			{
				GUIManager.setHierarchyVisible(g, value);
			}
		}
	}
	
	/// <summary>
	/// Counts elem and its direct children only. An element with two children that each have one
	/// child gives 3.
	/// </summary>
	public static int getHierarchySize(GUIWrapper elem)
	{
		int count = 0;
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g == elem || g.parent == elem)
			{
				count++;
			}
		}
		return count;
	}

	public static GUIWrapper[] getHierarchyElements(GUIWrapper elem)
	{
		GUIWrapper[] elements = new GUIWrapper[GUIManager.getHierarchySize(elem)];
		int count = 0;
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			if (g == elem || g.parent == elem)
			{
				elements[count++] = g;
			}
		}
		return elements;
	}
	
	/// <summary>
	/// Elements marked excludeDisable are left as they are. With disableByColor, elements are
	/// tinted with disableColor or restored to their own color; otherwise they are hidden or shown.
	/// </summary>
	public static bool GUIEnable
	{
		set
		{
			foreach (GUIWrapper g in GUIManager.instance.guiElems)
			{
				if (!g.excludeDisable)
				{
					if (GUIManager.instance.disableByColor)
					{
						if (value)
						{
							g.SetColor = g.color;
						}
						else
						{
							g.SetColor = GUIManager.instance.disableColor;
						}
					}
					else
					{
						g.Visible = value;
					}
				}
			}
		}
	}
	
	public static void invalidate()
	{
		foreach (GUIWrapper g in GUIManager.instance.guiElems)
		{
			g.invalidate(false);
		}
	}

	public void manualAwake()
	{
		this.refresh();
	}

	/// <summary>
	/// Must run after instance is set, because the GUIDialog calls go through the static instance.
	/// The first call at the top acts on dialog elements from any earlier refresh; on the first run
	/// there are none, so it does nothing.
	/// </summary>
	public void refresh(){

		this.dialogParent = base.transform.Find("Dialog");
		this.bDialog = false;
		GUIDialog = true;

		this.guiElems = base.transform.GetComponentsInChildren<GUIWrapper>();
		this.dGroups = base.transform.GetComponentsInChildren<DragGroup>();
		int maxGroupID = 0;
		int dialogCount = 0;
		foreach (GUIWrapper g in this.guiElems)
		{
			if (g.groupID > maxGroupID)
			{
				maxGroupID = g.groupID;
			}
			// All ancestors are walked, so nested descendants of "Dialog" count too. With no
			// "Dialog" child, nothing is marked.
			for(var tr = g.transform.parent; tr != null; tr = tr.parent){
				if(tr == this.dialogParent){
					g.dialogElem = true;
					dialogCount++;
					break;
				}
			}
			GUITexture component = g.GetComponent<GUITexture>();
			g.isGuiTexture = (component != null);
			g.iniGUIContent();
			g.invalidate(false);
		}
		// The selection array is resized to the highest group ID while earlier entries are kept.
		// Going from 3 groups to 2 keeps slots 0 and 1.
		if (this.selectedGroupElem == null)
		{
			this.selectedGroupElem = new GUIWrapper[maxGroupID];
		}
		else
		{
			GUIWrapper[] selection = new GUIWrapper[maxGroupID];
			int keptGroups;
			if (maxGroupID > this.selectedGroupElem.Length)
			{
				keptGroups = this.selectedGroupElem.Length;
			}
			else
			{
				keptGroups = maxGroupID;
			}
			for (int i = 0; i < keptGroups; i++)
			{
				selection[i] = this.selectedGroupElem[i];
			}
			this.selectedGroupElem = selection;
		}
		this.guiElemsByGroup = new int[maxGroupID];
		this.dialogElems = new GUIWrapper[dialogCount];
		int x = 0;
		foreach (GUIWrapper g in this.guiElems)
		{
			if (g.groupID > 0)
			{
				this.guiElemsByGroup[g.groupID - 1]++;
			}
			if(g.dialogElem){
				this.dialogElems[x++] = g;
			}
		}
		foreach (GUIWrapper g in this.guiElems)
		{
			g.updateScale();
			g.updatePosition();
		}
		// Sorted by descending local z. This order decides which selected element becomes
		// beginTouchElem when elements overlap.
		int count = this.guiElems.Length;
		for (int i = 0; i < count - 1; i++)
		{
			for (int j = i + 1; j < count; j++)
			{
				if (this.guiElems[j].transform.localPosition.z > this.guiElems[i].transform.localPosition.z)
				{
					GUIWrapper swap = this.guiElems[i];
					this.guiElems[i] = this.guiElems[j];
					this.guiElems[j] = swap;
				}
			}
		}
		// init calls getGroupElements, which relies on the element list and group counts built
		// above.
		foreach (DragGroup dragGroup in this.dGroups)
		{
			dragGroup.init();
		}
		// Hides the freshly gathered dialog elements and clears bDialog, so dialogs start closed.
		GUIDialog = false;
		// DragGroup.Update waits for this flag.
		this.isReady = true;
	}

	/// <summary>
	/// When there are no dialog elements, bDialog is left unchanged.
	/// </summary>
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


	/// <summary>
	/// Resets the transform to the origin with unit scale before refresh lays out the elements.
	/// </summary>
	private void Awake()
	{
		GUIManager.instance = this;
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
		this.minDistToDrag /= GUIWrapper.ScaleBase;
		this.currentDragged = null;
		this.touched = (this.dragged = (this.voidTouch = false));
		this.beginTouchElem = null;
	}
	
	private void Update()
	{
		// The first touch takes priority over the mouse. Canceled survives only when a real touch
		// reports it, because the mouse path always sets a phase.
		Vector2 touchPosition = Vector2.zero;
		TouchPhase touchPhase = TouchPhase.Canceled;
		if (Input.touchCount > 0)
		{
			touchPosition = Input.touches[0].position;
			touchPhase = Input.touches[0].phase;
			if (touchPhase == TouchPhase.Ended)
			{
				// On release, the touch's last delta is added to the reported position.
				touchPosition += Input.touches[0].deltaPosition;
			}
		}
		else
		{
			touchPosition = Input.mousePosition;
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
			Vector2 frameMove = touchPosition - this.lastTouchPosition;
			this.lastTouchPosition = touchPosition;
			Vector2 totalMove = touchPosition - this.firstTouchPosition;
			float magnitude = totalMove.magnitude;
			// Dragging starts only if a drag group was pressed at Began and the total move passes
			// the threshold. It then stays on until the touch ends. With a threshold of 30, a
			// 40-pixel move starts scrolling.
			if (this.currentDragged != null && magnitude > this.minDistToDrag)
			{
				this.dragged = true;
			}
			if (this.dragged)
			{
				this.currentDragged.scroll(frameMove.x, frameMove.y);
			}


			// Swipes are ignored while a dialog is shown.
			if(!this.bDialog && Mathf.Abs(frameMove.x) > GUIManager.minIncToGesture){

				if(frameMove.x < 0.0f){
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
				// Clearing touched means the coming release is not handled, so a swipe never also
				// clicks.
				this.touched = (this.dragged = false);
			}
			// A touch canceled by the system ends with no click.
			if (touchPhase == TouchPhase.Canceled)
			{
				this.currentDragged = null;
				this.touched = (this.dragged = false);
				this.beginTouchElem = null;
			}
			if (touchPhase == TouchPhase.Ended)
			{
				bool noHit = true;
				foreach (GUIWrapper g in this.guiElems)
				{
					if (g.Visible){
						// True when the element's dialog membership differs from whether a dialog
						// is open. While a dialog is open only dialog elements respond, and
						// otherwise only the rest do.
						var dlg = bDialog ^ g.dialogElem;
						if (g.touchable && !dlg)
						{
							bool hit = false;
							if (!this.dragged)
							{
								if (g.ScreenRect.Contains(touchPosition))
								{
									if (g.listener != null)
									{
										// A click needs the press and the release on the same
										// element. Pressing one button and releasing on another
										// fires nothing.
										if (g == this.beginTouchElem)
										{
											g.listener.onClickButton(g);
										}
										g.Selected = false;
									}
									else
									{
										g.Selected = false;
									}
									noHit = false;
									hit = true;
								}
							}
							if (!hit)
							{
								g.Selected = false;
							}
						}
					}
					// noHit can only turn false, so after the loop this is true only if the
					// release point missed every visible touchable element. With no elements, the
					// flag is not written.
					this.voidTouch = noHit;
				}
				this.currentDragged = null;
				this.touched = (this.dragged = false);
				this.beginTouchElem = null;
			}
		}
		else if (touchPhase == TouchPhase.Began)
		{
			this.firstTouchPosition = (this.lastTouchPosition = touchPosition);
			this.currentDragged = null;
			this.touched = true;
			this.dragged = false;
			this.beginTouchElem = null;
			// While blockButton is set, every element is deselected and only blockButton can
			// become selected.
			if (this.blockButton == null)
			{
				foreach (GUIWrapper g in this.guiElems)
				{
					if (g.Visible)
					{
						var dlg = bDialog ^ g.dialogElem;
						if (!dlg && g.touchable)
						{
							if (g.ScreenRect.Contains(touchPosition))
							{
								if (!g.Selected)
								{
									g.Selected = true;
								}
							}
							else if (g.Selected)
							{
								g.Selected = false;
							}
						}
					}
				}
			}
			else
			{
				foreach (GUIWrapper g in this.guiElems)
				{
					g.Selected = false;
				}
				if (this.blockButton.Visible){
					var dlg = bDialog ^ this.blockButton.dialogElem;
					if (!dlg && this.blockButton.touchable)
					{
						if (this.blockButton.ScreenRect.Contains(touchPosition))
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
			// Takes the first visible, selected element that has a listener, in z-sorted order.
			if (this.beginTouchElem == null)
			{
				foreach (GUIWrapper g in this.guiElems)
				{
					if (g.Visible && g.Selected && g.listener != null)
					{
						this.beginTouchElem = g;
						break;
					}
				}
			}
			// A drag group becomes the scroll target when its own wrapper was selected by this
			// press.
			foreach (DragGroup dragGroup in this.dGroups)
			{
				if (dragGroup.guiWrapper.Selected)
				{
					this.currentDragged = dragGroup;
					break;
				}
			}
		}
		// lastResolution starts at touchPosition, so this also runs on the first frame.
		if (Screen.width != this.lastResolution.width || Screen.height != this.lastResolution.height)
		{
			// lastResolution begins with zero width and height, so this block also runs on the
			// first Update.
			GUIManager.invalidate();
			foreach (DragGroup dragGroup in this.dGroups)
			{
				dragGroup.resize();
			}
			this.lastResolution.width = Screen.width;
			this.lastResolution.height = Screen.height;
		}
	}
}
