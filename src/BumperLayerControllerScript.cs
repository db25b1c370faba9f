/*
 * Registers a BumperLayerControllerInterface on the LayerManagerScript of the same object in Awake
 * and sizes tiles from the stage's bumper density, so tileSize equals the density and mapSize is
 * ten times it.
 */
using UnityEngine;

[RequireComponent(typeof(LayerManagerScript))]
public class BumperLayerControllerScript : MonoBehaviour {
	
	public Transform[] tileListPrefab;
	public float tileSize;
	public int minHeight, maxHeight;
	public float luckyValue;
	
	bool[] map;
	public float mapSize=100f;
	
	// Use this for initialization
	private void iniMap () {
		// The map has mapSize + 1 entries, all false.
		map=new bool[(int)mapSize+1];
		for(int i=0; i< map.Length; i++){
			map[i]=false;
		}
	}
	
	private void Awake () {
		LayerManagerScript lm=GetComponent<LayerManagerScript>();
		lm.layerController=new BumperLayerControllerInterface(this);
		
		float density=StageUpgradeData.getBumperDensity();
		mapSize=density*10;
		tileSize=density;
	}
	
	private void Start (){
		iniMap();
	}
}
