using UnityEngine;

public class LayerManagerScript : MonoBehaviour {
	
	//	EVITAR PARPADEOS
	private const float TILEMRG = 0.01f;
	
	//	EDITOR VARIABLES
	public Camera layerCamera;							//	Tracked Camera
	public float xMin, xMax;						//	Tile Boundaries
	
	public bool checkHeight;
	
	//	TRACKING VARIABLES
	private float layerZDistance;						//	Distance scene background objects
	
	private Bounds tileBound;							//	Tile containing the layer bounds
	private Vector3 tileSize;							//	Tile boundaries Size
	private Vector3 halfTileSize;						//	Tile Half Size

	private Vector3 layerSize;							//	World coordinates of the camera size
	private Vector3 halfLayerSize;						//	Half world coordinates of the camera size
	
	
	[HideInInspector]
	public Vector3 currentScreenMin;					//	World coordinates of the top left camera corner
	[HideInInspector]
	public Vector3 currentScreenMax;					//	World coordinates of the bottom right camera corner
	[HideInInspector]
	public Vector3 currentLayerMin;						//	World coordinates of the top left camera limits
	[HideInInspector]
	public Vector3 currentLayerMax;						//	World coordinates of the bottom right camera limits
	
	private Transform[] tiles;							//	Number of tiles shown/allocated
	private int rowTiles;								//	Number of tiles shown per row
	
	public LayerControllerInterface layerController; 	//	script to specify how to load and tear down tiles
	
	
	//ZDIST PROPERTY
	public float ZDist
	{	
		// Depth of this layer is read straight from its transform.
		get { return transform.position.z; }
	}
	
	void Awake(){
	}
	
	//CALCULATE WHICH LAYERS MUST BE LOADED OR TEARED DOWN
	private Range getRange()
	{
		// Tiles sit at whole multiples of the tile width.
		float roundSize = tileSize.x;
		
		float lMin = currentLayerMin.x;
		float lMax = currentLayerMax.x;
		
		float roundSceneMin = Mathf.Floor(lMin/roundSize);
		float roundSceneMax = Mathf.Floor(lMax/roundSize);
		
		float roundMin = roundSceneMin * roundSize;
		float roundMax = roundSceneMax * roundSize;
		// Keeps only multiples inside the layer span. With width 10 and span 3..27, the range is
		// 10..20.
		if(roundMin<lMin)roundMin += roundSize;
		if(roundMax>lMax)roundMax -= roundSize;

		return new Range(roundMin, roundMax);
	}
	
	//CALCULATE WHICH ARE THE TILES TO TEAR DOWN
	private void checkRange(Range range){
		//TEAR DOWN LAYERS
		for (int i=0; i<tiles.Length; i++)
		{
			// TILEMRG keeps float drift from tearing down a tile sitting exactly on the range
			// edge.
			if(tiles[i] != null)
			{
				Vector3 vTile = tiles[i].localPosition;
				if(checkHeight)
				{
					// With checkHeight, tiles outside the vertical span go too, with no margin.
					if((vTile.x < range.min ||
					    vTile.x > range.max ||
					    vTile.y < currentLayerMin.y ||
					    vTile.y > currentLayerMax.y) )
					{
						//	DESTROY TILE
						Destroy(tiles[i].gameObject);
						tiles[i] = null;
					}
				}else
				if((vTile.x<range.min-TILEMRG || vTile.x>range.max+TILEMRG))
				{
					//DESTROY TILE
					Destroy(tiles[i].gameObject);
					tiles[i] = null;
				}
			}
		}
		
		//load layers
		for(float i = range.min; i <= range.max+TILEMRG; i+=tileSize.x)
		{
			// The loop bound carries TILEMRG so the last position survives float accumulation;
			// only positions strictly between xMin and xMax get tiles.
			if(i>xMin &&
			   i<xMax)//COMPARTIR FONDOS
			{

				// The scan stops early only on a tile already at this x; otherwise it keeps the
				// last empty slot. With no free slot, the position stays empty.
				int freeSlot = -1;
				int j = 0;
				//COMPROBAR SI YA ESTÁ CARGADO
				for(j = 0; j < tiles.Length; j++)
				{
					//IF TILE IS NOT LOADED THEN SAVE SLOT
					if(tiles[j]==null)
					{
						freeSlot = j;
					}
					//IF TILE IS LOADED THEN BREAK
					else
					{
						float lejano = Mathf.Abs(tiles[j].localPosition.x-i);
						if(lejano < 0.001f)
							break;
					}
				}

				//IF TILE IS NOT LOADED
				if(j==tiles.Length && freeSlot != -1)
				{
					// layerController creates and positions the tile; this array only tracks it.
					tiles[freeSlot] = layerController.iniPos(i, this);
				}	
			}
		}
	}
	
	//	START FUNCTION
	void Start()
	{
		//	INSTANTIATE TILES FIRST TIME
		layerController.iniMap();
		
		//	INIT TILE PROPERTIES
		tileBound = layerController.getTileBounds();
		tileSize = tileBound.size;	
		halfTileSize = tileSize * 0.5f;

		//	INIT CAMERA PROPERTIES
		calculateLayerSize(tileBound);
		
		// Capacity is one more than the whole tiles spanning the layer: a width of 25 with tiles
		// of 10 gives 3 slots, fixed from here on.
		rowTiles = (int)Mathf.Floor( layerSize.x/tileSize.x + 1);
		
		//	INIT TILE ARRAY TABLE
		tiles = new Transform[rowTiles];
	}
	
	//	UPDATE FUNCTION
	void Update () 
	{
		// layerSize is measured once in Start, so the span stays the same size while it follows
		// the camera.
		currentLayerMin = layerCamera.transform.position - halfLayerSize;
		currentLayerMax = layerCamera.transform.position + halfLayerSize;
		
		// Inset by half a tile on each side.
		currentScreenMin = currentLayerMin + halfTileSize;
		currentScreenMax = currentLayerMax - halfTileSize;
		
		//	CALCULATE WHICH TILE MUST BE LOADED OR RELEASED
		Range range = getRange();

		//	LOAD OR RELEASE TILES
		checkRange(range);

	}
	
	//	DRAW GIZMOS FUNCTION
	void OnDrawGizmosSelected(){
		//TILE BOUNDS
		Vector3 scGizmosSize = currentScreenMax - currentScreenMin;
		
		Vector3 camPos = layerCamera.transform.position;
		camPos.z = camPos.z + layerZDistance;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(camPos, scGizmosSize);
		Gizmos.DrawWireCube(camPos - tileBound.center, layerSize );
	}
	
	
	//UTILS
	private void calculateLayerSize(Bounds tileBounds)
	{
		//	GET Z AXIS CLIP PLANE IN TILE BOUNDS
		float tileBZ = tileBounds.max.z;

		//	CALCULATE THE DISTANCE BETWEEN TILE CENTER AND CAMERA CLIP PLANE
		layerZDistance = Mathf.Abs(transform.position.z + tileBZ - layerCamera.transform.position.z) - layerCamera.near;
		
		//	CALCULATE IN WORLD COORDINATES TOP-LEFT CAMERA SIZE
		Vector3 maxPointV3 = new Vector3(0,0,0);
		Ray ray = layerCamera.ScreenPointToRay(maxPointV3);
		
		// Dividing by the ray's z component turns depth into distance along the ray: z 0.8 with
		// depth 8 walks 10 units. layerZDistance is measured from the near plane to the tile's far
		// Z face.
		float modZ = 1/Mathf.Abs(ray.direction.z);

		// Pulled back a whole tile past the screen's (0,0) corner, so a partly visible tile is
		// covered.
		Vector3 dMinCam = ray.origin + ray.direction * layerZDistance * modZ - tileBounds.size;

		//	CALCULATE IN WORLD COORDINATES BOTTOM RIGHT CAMERA SIZE
		maxPointV3.Set(Screen.width, Screen.height,0);
		ray = layerCamera.ScreenPointToRay(maxPointV3);
		
		modZ = 1/Mathf.Abs(ray.direction.z);

		Vector3 dMaxCam = ray.origin + ray.direction * layerZDistance * modZ;
		
		//	CALCULATE WORLD SIZE
		layerSize = dMaxCam - dMinCam;
		
		// The span is the visible width plus one tile.
		halfLayerSize = layerSize * 0.5f;
	}
	
	private class Range
	{
		public float min;
		public float max;
		
		public Range(float _min, float _max)
		{
			min = _min;
			max = _max;
		}
	}
	
}
