/*
 * Holds the inspector data for the tile map and, on Awake, registers a MapLayerControllerInterface
 * as the layerController of the LayerManagerScript on the same object.
 */
using UnityEngine;
using System;

[Serializable]
public class TileZone
{
  public TileZoneName name;
  public Transform[] tileList;
}

[Serializable]
public class DistanceZone
{
  public TileZoneName name;
  public float distance;
}

[RequireComponent(typeof(LayerManagerScript))]
public class MapLayerControllerScript : MonoBehaviour
{
  public Transform tileRefInstance;

  public TileZone[] tileZones;

  /// <summary>
  /// These arrays are not serialized; MapLayerControllerInterface.iniMap fills them at runtime.
  /// </summary>
  [NonSerialized]
  public DistanceZone[] distanceZone;

  [NonSerialized]
  public DistanceZone[] distanceZoneWithTransitions;

  void Awake()
  {
    LayerManagerScript lm = GetComponent<LayerManagerScript>();
    lm.layerController = new MapLayerControllerInterface(this);
  }
}
