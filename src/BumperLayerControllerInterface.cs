/*
 * Supplies a LayerManagerScript with bumper tiles: iniMap measures one prefab to get square tile
 * bounds, and iniPos places a random bumper prefab or an empty GameObject at each scroll position
 * under the controller's transform.
 */
using UnityEngine;

public class BumperLayerControllerInterface : LayerControllerInterface {
	
	private BumperLayerControllerScript lc;
	private Bounds tileBound;
	private float tileWidth;
	private float itemsPerMap;
	
	public BumperLayerControllerInterface(BumperLayerControllerScript _lc){
		lc = _lc;
	}
	
	public void iniMap(){
		// The first prefab is created only to read its bounds and is destroyed at the end. E.g.
		// mapSize 100 and tileSize 10 give itemsPerMap 10.
		Transform ini=Object.Instantiate(lc.tileListPrefab[0]) as Transform;
		tileBound = StaticData.getTileBounds(ini);
		Vector3 size = tileBound.size;
		size.x = lc.tileSize;
		size.y = lc.tileSize;
		tileBound.size = size;
		itemsPerMap=lc.mapSize/lc.tileSize;
		Object.Destroy(ini.gameObject);
	}
	
	public Bounds getTileBounds(){
		return tileBound;
	}
	
	public Transform iniPos(float scrollPos, LayerManagerScript lm){
		Transform ini;
		Transform child = null;
		float cowY=CowScript.Position.y;
		Vector3 childPos = Vector3.zero;
		float wingRandom=itemsPerMap*Random.value;
		// A bumper appears only while the cow's height is strictly between minHeight and maxHeight
		// and itemsPerMap times a random value falls below luckyValue; itemsPerMap 10 and
		// luckyValue 2 give a 20% chance. Otherwise an empty object still returns a tile.
		if(cowY<lc.maxHeight && cowY>lc.minHeight && wingRandom<lc.luckyValue){			
			 ini=Object.Instantiate(lc.tileListPrefab[Random.Range(0, lc.tileListPrefab.Length)]) as Transform;
		}
		else{
			ini=(new GameObject()).transform;
		}
		ini.parent=lc.transform;
		ini.position=new Vector3(scrollPos, lc.transform.position.y, lm.ZDist);
		if(child!=null){
			child.parent=ini;
			child.localPosition=childPos;
		}
		return ini;
	}
}
