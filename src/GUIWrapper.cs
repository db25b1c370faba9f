/*
 * Lays out one legacy GUITexture or GUIText element from coordinates authored against a 1024x768
 * reference, scaling them by the shorter screen side. updateScale turns the texture or text size,
 * the fit flags and textureScale into a pixel rect (scrRect), a reference-unit rect (originalRect)
 * and a textureOffset chosen by textureAnchor. updatePosition then places the transform in
 * viewport space from the parent's rect, screenAnchor and position. updatePosition reads
 * textureOffset, so updateScale has to run first, as Start and Update do. Setters report changes
 * to GUIManager.setHierarchyInvalidate, and the local dirty flag is consumed lazily in Update or
 * when a child reads this element's absolute rect.
 */
using UnityEngine;

public class GUIWrapper : MonoBehaviour
{

	/// <summary>
	/// Reference layout size; position, fit margins and originalRect are expressed in these units.
	/// </summary>
	public const float scrRefWidth = 1024;
	public const float scrRefHeight = 768;
	
	/// <summary>
	/// Receives taps for this element; IntroDialog.Start installs a SkipButton here.
	/// </summary>
	[HideInInspector] public OnGUITapListener listener;

	static Vector3 ref2Device;
	static float scaleBase;
   /// <summary>
   /// Shorter screen side divided by 768, so 1280x720 gives 720/768 = 0.9375; it is recomputed on
   /// every read and also written to the static scaleBase field.
   /// </summary>
   public static float ScaleBase
   {
      get
      {
			float minSide = (Screen.width >= Screen.height)?Screen.height:Screen.width;
			scaleBase = minSide/scrRefHeight;
			return scaleBase;
      }
   }
	
	/// <summary>
	/// Multiplying a pixel vector by this per component turns it into viewport fractions, for
	/// example 512 px on a 1024 wide screen becomes 0.5.
	/// </summary>
	public static Vector3 Screen2Viewport
	{
		get{return new Vector3(1.0f/Screen.width, 1.0f/Screen.height, 1);}
	}
	
	/// <summary>
	/// Ratio of actual to reference screen size per axis, with z zeroed; unlike ScaleBase the two
	/// axes differ whenever the aspect ratio is not 4:3.
	/// </summary>
	public static Vector3 Ref2Device
	{
		get{return new Vector3(Screen.width/scrRefWidth, Screen.height/scrRefHeight, 0.0f);}
	}
	
	/// <summary>
	/// Set by iniGUIContent from whether a GUITexture component exists; when false the element is
	/// handled as a GUIText.
	/// </summary>
	[HideInInspector] public bool isGuiTexture;
	public string text;
	public Vector3 position = Vector3.zero;
	public Texture2D primaryTexture;
	public Texture2D secondaryTexture;
	public Vector2 textureScale = Vector2.one; 
	public Color color;
	public GUIWrapper parent;
	// where the center of this element will be located in its parent
	public ANCHOR screenAnchor;
	// where to align the texture
	public ANCHOR textureAnchor;

	/// <summary>
	/// When set, that axis spans the whole screen minus the margin, which is given in reference
	/// pixels and scaled by ScaleBase.
	/// </summary>
	public bool fitX;
	public bool fitY;
	public int fitMarginHorizontal;
	public int fitMarginVertical;

	public bool touchable;
	public bool defaultSelected;
	public bool excludeDisable;
	[HideInInspector] public bool dialogElem = false;
	/// <summary>
	/// Changed only through Selected, which also swaps textures, or SelectWithoutTextureChange,
	/// which does not.
	/// </summary>
	private bool selected;
	/// <summary>
	/// Values above zero let invalidate(true) forward to GUIManager.setGroupInvalidate; zero or
	/// less keeps invalidation local.
	/// </summary>
	public int groupID;
	public int elemID;
	public bool animated;


	// textureOffset is necesary to explicify as a memeber, because animated textures needs offset == width and height.
	
	private Rect scrRect;
	/// <summary>
	/// Kept in reference units alongside scrRect, which holds the same rect in device pixels.
	/// </summary>
	private Rect originalRect;
	private Vector2 textureOffset = Vector2.zero;
	/// <summary>
	/// Unscaled pixel size of the current texture, or of the text as measured with
	/// GUIManager.gStyle.
	/// </summary>
	private Vector2 textureSize;
	
	/// <summary>
	/// Dirty flag consumed by Update and by the AbsViewport getters, each of which runs
	/// updatePosition and clears it.
	/// </summary>
	bool m_invalidate;
	
	/// <summary>
	/// Diagonal of the reference screen, 1280 for 1024x768.
	/// </summary>
	readonly float scrDiagonalBase = Mathf.Sqrt(scrRefWidth*scrRefWidth + scrRefHeight*scrRefHeight);

   public bool IsGUITexture
   {
      get
      {
			return isGuiTexture;
      }
   }
   
   public Vector3 Position
   {
      get
      {
			return position;
      }
   }
   
  	public bool Selected
   {
      get
      {
			return selected;
      }
		set
		{
			// Selecting shows secondaryTexture and deselecting shows primaryTexture; a missing
			// texture, or a text element, leaves the displayed content unchanged while the flag
			// still updates.
			if(value)
			{
            if(isGuiTexture && secondaryTexture != null)
            {
               guiTexture.texture = secondaryTexture;
            }
			}
			else
			{
				if(isGuiTexture && primaryTexture != null)
				{
					guiTexture.texture = primaryTexture;
				}
			}
			selected = value;
		}
   }
	
   public bool SelectWithoutTextureChange
   {
      get
      {
			return selected;
      }
		set
		{
			selected = value;
		}
   }
   
	public Vector3 SetPosition
	{
		// Position is in reference units relative to the anchor point and is applied at the next
		// updatePosition.
		set {position = value; GUIManager.setHierarchyInvalidate(this);}
	}
	
	public Vector2 SetScale
	{
		// Size is recomputed at once, while the position follows once invalidation is processed.
		set{textureScale = value; updateScale(); GUIManager.setHierarchyInvalidate(this);}
	}
	
	public Texture2D SetTexture
	{
		set
		{
			guiTexture.texture = value;
			// A null texture is still assigned but keeps the previous textureSize and triggers no
			// relayout.
			if(guiTexture.texture != null)
			{
				textureSize = new Vector2(guiTexture.texture.width, guiTexture.texture.height);
				updateScale();
				GUIManager.setHierarchyInvalidate(this);
			}
		}
	}

	public string SetText
	{
		set
		{
			guiText.text = value;
			// The shared style must carry this element's font before measuring, or CalcSize would
			// size the text with whatever font was set last.
			GUIManager.gStyle.font = guiText.font;
			// The measured size takes effect at the next updateScale call.
			textureSize = GUIManager.gStyle.CalcSize(new GUIContent(value));
			GUIManager.setHierarchyInvalidate(this);
		}
	}
	
	public Color SetColor
	{
		set{if(isGuiTexture){guiTexture.color = value;} else{guiText.material.color = value;}}
	}

	public bool Visible
	{
		get{return isGuiTexture? guiTexture.enabled : guiText.enabled;}
		set{if(isGuiTexture){guiTexture.enabled = value;} else{guiText.enabled = value;}}
	}
	
	public Rect ScreenRect
	{
		get{return scrRect;	}
	}
	
	public Rect OriginalRect
	{
		get{return originalRect;}
	}
	
	public Vector2 AbsViewportSize 
	{
		get 
		{			
			// Refreshing here lets a child read its parent's current rect even when the parent's
			// Update has not yet run this frame.
			if(m_invalidate)
			{
				updatePosition();
				m_invalidate = false;
			}
			
			return new Vector2(scrRect.width/Screen.width, scrRect.height/Screen.height);
		}
	}
	
	public Vector3 AbsViewportPosition
	{
		get
		{
			if(m_invalidate)
			{
				updatePosition();
				m_invalidate = false;
			}
			
			// Corner of scrRect, which already includes textureOffset, so children anchor to the
			// parent's drawn rect rather than its anchor point; z comes from the transform.
			return new Vector3(scrRect.x/Screen.width, scrRect.y/Screen.height, transform.localPosition.z);
		}
	}
	
	public void invalidate()
	{m_invalidate = true;}
	
	public void invalidate(bool allGroup)
	{
		if(allGroup && groupID > 0) GUIManager.setGroupInvalidate(groupID);
		else m_invalidate = true;
	}
	
	public void iniGUIContent()
	{
		// The component present decides the element kind; the rects start as the full screen and
		// full reference area before updateScale overwrites their sizes.
		GUITexture tex = GetComponent<GUITexture>();
		isGuiTexture = (tex != null);
		scrRect = new Rect(0, 0, Screen.width, Screen.height); 
		originalRect = new Rect(0, 0, scrRefWidth, scrRefHeight);
		if(isGuiTexture)
		{
			// primaryTexture wins over a texture already assigned in the component; either way
			// SetTexture records its size.
			if(primaryTexture)
			{
				SetTexture = primaryTexture;
			}
			else if(guiTexture.texture)
			{
				SetTexture = (guiTexture.texture as Texture2D);
			}
		}
		else
		{
			SetText = text;
		}
		updateScale();
		
		SetColor = color;
	}
	
	void Awake()
	{
	}
	
	void Start()
	{
		// In edit mode Start only lays the element out; at play time a defaultSelected element is
		// handed to GUIManager.SelectElement.
		if(Application.isPlaying && defaultSelected)
		{
			GUIManager.SelectElement = this;
		}
		updateScale();
		updatePosition();
	}

	public void updateScale()
	{
		float scaleBase = ScaleBase;
		
		// Used only for the GUIText scale; stays 100 on an axis unless the textureScale branch
		// multiplies it.
		Vector2 pixelPos2Center = Vector2.one*100;
		
		// Image original size;
		
		if(fitX)
		{
			// Example on 1280x720 with a margin of 24: originalRect.width = 1000 and scrRect.width
			// = 1280 - 24*0.9375 = 1257.5.
			originalRect.width = scrRefWidth - fitMarginHorizontal;
			scrRect.width = Screen.width - fitMarginHorizontal*scaleBase;
		}
		else if(textureScale.x > 0)
		{
			originalRect.width = textureSize.x*textureScale.x;
			scrRect.width = textureSize.x*scaleBase*textureScale.x;
			pixelPos2Center.x = (pixelPos2Center.x*( scaleBase*textureScale.x));
		}
		else
		{
			// A zero or negative textureScale falls back to the unscaled size.
			originalRect.width = textureSize.x;
			scrRect.width = textureSize.x*scaleBase;
		}
		
		if(fitY)
		{
			originalRect.height = scrRefHeight - fitMarginVertical;
			scrRect.height = Screen.height - fitMarginVertical*scaleBase;
		}
		else if(textureScale.y > 0)
		{
			originalRect.height = textureSize.y*textureScale.y;
			scrRect.height = textureSize.y*scaleBase*textureScale.y;
			pixelPos2Center.y = (pixelPos2Center.y*( scaleBase*textureScale.y));
		}
		else
		{
			originalRect.height = textureSize.y;
			scrRect.height = textureSize.y*scaleBase;
		}
		
		// Negative sizes, so the offsets below shift the rect left and down from the element's
		// point; with y growing upward, TOP moves it a full height down so the point sits on its
		// top edge.
		Vector2 pixelPos2Side = new Vector2(-scrRect.width, -scrRect.height);
		// Animated elements are always centred, whatever textureAnchor says.
		if(animated)
		{
			textureOffset.x = pixelPos2Side.x*0.5f;
			textureOffset.y = pixelPos2Side.y*0.5f;
		}
		else
		{
			switch(textureAnchor)
			{
			case ANCHOR.CENTER: textureOffset.x = pixelPos2Side.x*0.5f; textureOffset.y = pixelPos2Side.y*0.5f; break;
			case ANCHOR.LEFT: textureOffset.x = 0; 			textureOffset.y = pixelPos2Side.y*0.5f; break;
			case ANCHOR.RIGHT: textureOffset.x = pixelPos2Side.x*1.0f; 			textureOffset.y = pixelPos2Side.y*0.5f;break;
			case ANCHOR.TOP: textureOffset.x = pixelPos2Side.x*0.5f; textureOffset.y = pixelPos2Side.y*1.0f;break;
			case ANCHOR.BOTTOM: textureOffset.x = pixelPos2Side.x*0.5f; textureOffset.y = 0;break;
			case ANCHOR.TOPLEFT: textureOffset.x = 0;				textureOffset.y = pixelPos2Side.y*1.0f; break;
			case ANCHOR.TOPRIGHT: textureOffset.x = pixelPos2Side.x*1.0f; 			textureOffset.y = pixelPos2Side.y*1.0f; break;
			case ANCHOR.FREE: case ANCHOR.BOTTOMLEFT: textureOffset.x = 0;				textureOffset.y = 0; break;
			case ANCHOR.BOTTOMRIGHT: textureOffset.x = pixelPos2Side.x*1.0f; 			textureOffset.y = pixelPos2Side.y*0.0f; break;
			default: break;
			}
		}
		
		
		if(isGuiTexture)
		{
			// For textures the offset becomes the pixelInset origin and the transform scale is
			// (0,0,1), so the drawn size comes from pixelInset alone.
			scrRect.x = textureOffset.x; scrRect.y = textureOffset.y;
			guiTexture.pixelInset = scrRect;
			transform.localScale = Vector3.forward;
		}
		else
		{
			// Text is sized through the transform instead, from pixelPos2Center converted to
			// viewport fractions and doubled.
			transform.localScale = new Vector3(pixelPos2Center.x/Screen.width, pixelPos2Center.y/Screen.height, 0)*2;
		}
		
		
	}
	
	public void updatePosition()
	{
		Vector3 off = Vector3.zero;
		
		Vector3 parentPos;
		Vector2 parentSize;
		// Without a parent the whole screen acts as one, at the origin with size 1 in viewport
		// units.
		if(parent)
		{
			parentPos = parent.AbsViewportPosition;
			parentSize = parent.AbsViewportSize;
		}
		else
		{
			parentPos = Vector3.zero;
			parentSize = Vector2.one;
		}
		
		if(animated)
		{
			off.x = 0.5f*parentSize.x;
			off.y = 0.5f*parentSize.y;
		}
		else
		{
			// Viewport y grows upward, so TOP uses the parent's full height. FREE, BOTTOM and
			// BOTTOMLEFT use its lower edge.
			switch(screenAnchor)
			{
			case ANCHOR.CENTER: 	off.x = 0.5f*parentSize.x; 		 			off.y = 0.5f*parentSize.y;		 break;
			case ANCHOR.LEFT: 		off.x = 0*parentSize.x;   						off.y = 0.5f*parentSize.y; 		 break;
			case ANCHOR.RIGHT: 		off.x = 1*parentSize.x; 						off.y = 0.5f*parentSize.y; 		 break;
			case ANCHOR.TOP: 		off.x = 0.5f*parentSize.x; 		 				off.y = 1*parentSize.y;		 break;
			case ANCHOR.BOTTOM: 	off.x = 0.5f*parentSize.x; 		 				off.y = 0*parentSize.y;		 break;
			case ANCHOR.TOPLEFT: 	off.x = 0*parentSize.x; 		 				off.y = 1*parentSize.y; 	 break;
			case ANCHOR.TOPRIGHT: 	off.x = 1*parentSize.x; 		 				off.y = 1*parentSize.y; 	 break;
			case ANCHOR.FREE: case ANCHOR.BOTTOMLEFT: off.x = 0*parentSize.x; 		 				off.y = 0*parentSize.y; 	 break;
			case ANCHOR.BOTTOMRIGHT: 	off.x = 1*parentSize.x; 		 				off.y = 0*parentSize.y; 	 break;
			default: 				break;
			}
		}
		
		Vector3 screen2Viewport = Screen2Viewport;
		
		float scaleBase = ScaleBase;
		// position is in reference pixels: on 2048x1536 ScaleBase is 2, so x = 100 becomes
		// 100*2/2048, about 0.098 of the width, or 200 px.
		Vector3 relative = new Vector3(position.x*screen2Viewport.x*scaleBase, position.y*screen2Viewport.y*scaleBase, position.z);
		
		transform.localPosition = parentPos + off + relative;
		
		// Worked case with no parent on 1024x768: a CENTER anchor and zero position put the
		// transform at (0.5, 0.5); a 100x50 CENTER-anchored texture has textureOffset (-50, -25),
		// giving a scrRect origin of (462, 359).
		scrRect.x = transform.localPosition.x*Screen.width + textureOffset.x;
		scrRect.y = transform.localPosition.y*Screen.height + textureOffset.y;
		originalRect.x = scrRect.x/scaleBase;
		originalRect.y = scrRect.y/scaleBase;
	}
	
	void Update()
	{
		// Update only when is invalidate or animated is true
		if(m_invalidate || animated)
		{
			// Animated elements recompute their size every frame before positioning; others only
			// reposition, so a size change needs its own updateScale call.
			if(animated) updateScale();
			updatePosition();
			m_invalidate = false;
		}
	}

}
