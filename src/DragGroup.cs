/*
 * Scrolls the GUI elements that share groupID inside the drag zone defined by this object's own
 * GUIWrapper rect. GUIManager.refresh calls init, which records starting positions, picks a single
 * scroll axis and derives the element spacing and total scroll length. GUIManager feeds touch
 * movement into scroll, which clamps the target position. Update eases the shown position toward
 * that target, moves every element, and hides those outside the zone's vertical range. GUIManager
 * calls resize when the screen resolution changes.
 */
using UnityEngine;

public class DragGroup : MonoBehaviour
{
	private GUIWrapper gWrapp;

	private GUIWrapper[] elements;
	
	private Vector3[] initialPositions;
	
	private Vector2 scrollLength;
	
	private Vector2 step;
	
	private Vector2 dragZoneSize;
	
	private float dragZoneMinX;
	
	private float dragZoneMaxX;
	
	private float dragZoneMinY;
	
	private float dragZoneMaxY;
	
	private Vector2 scrollPos;
	
	private Vector2 displayPos;
	
	private Vector2 scrollDirection;
	
	/// <summary>
	/// Each Update closes 20% of the remaining gap. A gap of 10 shrinks to 8, then 6.4, and
	/// movement stops once the gap is 0.01 or less.
	/// </summary>
	private float scrollFilter = 0.2f;
	
	public int groupID;

	public bool verticalDrag = true;
	
	public bool horizontalDrag;
	
	public GUIWrapper guiWrapper
	{
		get
		{
			return this.gWrapp;
		}
	}


	private void Awake()
	{
	}

	private void Start()
	{
	}
	
	/// <summary>
	/// Sets the target to elem times the spacing on the active axis without clamping, and Update
	/// then eases to it. For example, elem 2 with a step of 50 targets 100.
	/// </summary>
	public void setScrollPos(int elem)
	{
		if (this.horizontalDrag)
		{
			this.scrollPos.x = elem * this.step.x;
		}
		else if (this.verticalDrag)
		{
			this.scrollPos.y = elem * this.step.y;
		}
	}
	
	private void Update()
	{
		Vector2 remaining = this.scrollPos - this.displayPos;
		float magnitude = remaining.magnitude;
		// Nothing moves until GUIManager has finished refresh, which includes init for this group.
		if (GUIManager.IsReady && magnitude > 0.01f)
		{
			this.displayPos += remaining * this.scrollFilter;
			Vector3 offset = new Vector3(this.scrollDirection.x * this.displayPos.x, this.scrollDirection.y * this.displayPos.y, 0f);
			for (int i = 0; i < this.elements.Length; i++)
			{
				GUIWrapper element = this.elements[i];
				element.SetPosition = this.initialPositions[i] + offset;
				float yMin = element.OriginalRect.yMin;
				float yMax = element.OriginalRect.yMax;
				// Visibility is judged on Y extents alone, even when the drag is horizontal.
				if (yMax < this.dragZoneMinY || yMin > this.dragZoneMaxY)
				{
					if (element.Visible)
					{
						GUIManager.setHierarchyVisible(element, false);
					}
				}
				else if (!element.Visible)
				{
					GUIManager.setHierarchyVisible(element, true);
				}
			}
		}
	}
	
	public void resize()
	{
		Rect originalRect = this.gWrapp.OriginalRect;
		this.dragZoneSize = new Vector2(originalRect.width, originalRect.height);
		// Clamping the zone to the scroll length keeps scrollLength minus dragZoneSize from going
		// negative in scroll.
		if (this.dragZoneSize.x > this.scrollLength.x)
		{
			this.dragZoneSize.x = this.scrollLength.x;
		}
		if (this.dragZoneSize.y > this.scrollLength.y)
		{
			this.dragZoneSize.y = this.scrollLength.y;
		}
		this.dragZoneMinX = originalRect.x;
		this.dragZoneMaxX = this.dragZoneMinX + this.dragZoneSize.x;
		this.dragZoneMinY = originalRect.y;
		this.dragZoneMaxY = this.dragZoneMinY + this.dragZoneSize.y;
	}
	
	public void init()
	{
		this.elements = GUIManager.getGroupElements(this.groupID);
		this.gWrapp = base.GetComponent<GUIWrapper>();
		this.initialPositions = new Vector3[this.elements.Length];
		for (int i = 0; i < this.initialPositions.Length; i++)
		{
			this.initialPositions[i] = this.elements[i].position;
		}
		this.scrollDirection = Vector2.zero;
		if (this.horizontalDrag)
		{
			this.scrollDirection.x = 1f;
		}
		else if (this.verticalDrag)
		{
			this.scrollDirection.y = 1f;
		}
		if (this.initialPositions.Length > 1)
		{
			// 1000 acts as a starting maximum. The step becomes the smallest distance from element
			// 0 on each axis. For elements at y 0, 50 and 100 with equal x, step.y is 50 and
			// step.x is 0.
			this.step = Vector2.one * 1000f;
			for (int j = 1; j < this.initialPositions.Length; j++)
			{
				Vector3 offset = this.initialPositions[j] - this.initialPositions[0];
				float distance = Mathf.Abs(offset.x);
				if (distance < this.step.x)
				{
					this.step.x = distance;
				}
				distance = Mathf.Abs(offset.y);
				if (distance < this.step.y)
				{
					this.step.y = distance;
				}
			}
		}
		else
		{
			// With zero or one element there is nothing to scroll, so the range stays 0.
			this.step = Vector2.zero;
		}
		// For example, 3 elements with a step of 50 give a scroll length of 200.
		this.scrollLength = this.step * (this.elements.Length + 1);
		this.scrollPos = (this.displayPos = Vector2.zero);
		this.resize();
	}
	
	public void scroll(float incX, float incY)
	{
		Vector2 inc = new Vector2(incX, incY);
		// Touch deltas are divided by GUIWrapper.ScaleBase, the same divisor GUIManager.Start
		// applies to the drag threshold.
		this.scrollPos += inc / GUIWrapper.ScaleBase;
		// For example, a length of 200 and a zone height of 120 cap the vertical scroll at 80.
		Vector2 maxScroll = this.scrollLength - this.dragZoneSize;
		if (this.scrollPos.x < 0f)
		{
			this.scrollPos.x = 0f;
		}
		else if (this.scrollPos.x > maxScroll.x)
		{
			this.scrollPos.x = maxScroll.x;
		}
		if (this.scrollPos.y < 0f)
		{
			this.scrollPos.y = 0f;
		}
		else if (this.scrollPos.y > maxScroll.y)
		{
			this.scrollPos.y = maxScroll.y;
		}
	}
}
