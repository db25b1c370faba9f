/*
 * Builds and queries a looping track of map tiles for the layer system. iniMap must run first: it
 * measures a reference tile, destroys it, then lays out 48 zones whose end distances grow with the
 * square of the zone number. It rounds each zone up to whole passes of its tile list and appends
 * one pass of a transition zone after each. Later, iniPos maps a scroll position into that layout
 * through getZoneTile and spawns the matching tile prefab.
 */
using UnityEngine;

public class MapLayerControllerInterface : LayerControllerInterface
{
  private MapLayerControllerScript lc;

  private Bounds tileBound;
  private float tileWidth;
  private Quaternion iniRot;

  private float totalDistance;

  /// <summary>
  /// Static copy of the zone index that the last spawning iniPos call found.
  /// </summary>
  public static int idZone;

  public MapLayerControllerInterface(MapLayerControllerScript _lc)
  {
    lc = _lc;
  }

  /// <summary>
  /// Calculates the distance by zone.
  /// Para dificultar o jogo, calculamos quantos metros o jogador tem que correr
  /// </summary>
  /// <returns>The distance by zone.</returns>
  /// <param name="zone">Zone.</param>
  public float calculateDistanceByZone(int zone)
  {
    // For example, zone 1 gives floor(690/15 + 360) = 406 and zone 2 gives floor(2760/15 + 360) =
    // 544. These are cumulative targets, not lengths.
    return Mathf.Floor(((690 * Mathf.Pow(zone, 2)) / 15) + 360);
  }

  public void iniMap()
  {
    tileBound = StaticData.getTileBounds(lc.tileRefInstance);
    Debug.Log("TileSize: " + tileBound.size);
    tileWidth = tileBound.size.x;
    iniRot = lc.tileRefInstance.rotation;

    UnityEngine.Object.Destroy(lc.tileRefInstance.gameObject);

    totalDistance = 0;
    // The names cycle through the enum values 0, 2, 4 and 6. tileZones is indexed by (int)name, so
    // it must be ordered by enum value.
    lc.distanceZone = new DistanceZone[4 * 12];
    for (int i = 0; i < lc.distanceZone.Length; i++)
    {
      lc.distanceZone[i] = new DistanceZone();
      lc.distanceZone[i].distance = calculateDistanceByZone(i + 1);
      lc.distanceZone[i].name = (TileZoneName)((i % 4) * 2);
    }

    lc.distanceZoneWithTransitions = new DistanceZone[lc.distanceZone.Length * 2];
    for (int i = 0; i < lc.distanceZone.Length; i++)
    {
      lc.distanceZoneWithTransitions[i * 2] = new DistanceZone();
      lc.distanceZoneWithTransitions[i * 2].name = lc.distanceZone[i].name;
      // totalDistance keeps running across zones and grows only by whole passes of the zone's tile
      // list. For example, with tileWidth 10 and 5 tiles, the total goes from 0 to 450 to pass the
      // target 406.
      while (totalDistance < lc.distanceZone[i].distance)
      {
        totalDistance += lc.tileZones[((int)lc.distanceZone[i].name)].tileList.Length * tileWidth;
      }
      lc.distanceZoneWithTransitions[i * 2].distance = totalDistance;

      lc.distanceZoneWithTransitions[i * 2 + 1] = new DistanceZone();
      switch (lc.distanceZone[i].name)
      {
        case TileZoneName.Farm:
          lc.distanceZoneWithTransitions[i * 2 + 1].name = TileZoneName.Farm2Forest;
          break;

        case TileZoneName.City:
          lc.distanceZoneWithTransitions[i * 2 + 1].name = TileZoneName.City2Forest;
          break;

        case TileZoneName.ForestFromFarm:
          lc.distanceZoneWithTransitions[i * 2 + 1].name = TileZoneName.Forest2City;
          break;

        case TileZoneName.ForestFromCity:
          lc.distanceZoneWithTransitions[i * 2 + 1].name = TileZoneName.Forest2Farm;
          break;
      }
      // Each transition entry adds exactly one pass of its tile list after the zone it follows.
      totalDistance += (lc.tileZones[((int)lc.distanceZoneWithTransitions[i * 2 + 1].name)]).tileList.Length * tileWidth;
      lc.distanceZoneWithTransitions[i * 2 + 1].distance = totalDistance;
    }
  }

  public Bounds getTileBounds()
  {
    return tileBound;
  }

  /// <summary>
  /// Gets the zone tile.
  /// </summary>
  /// <param name="pos">Position.</param>
  /// <param name="zone">Zone.</param>
  /// <param name="tile">Tile.</param>
  private void getZoneTile(float pos, out int zone, out int tile)
  {
    // Wrapping by totalDistance makes the track repeat after the last transition.
    float remainder = pos % totalDistance;

    float ini = 0f;
    for (zone = 0; zone < lc.distanceZoneWithTransitions.Length; zone++)
    {
      if (remainder < lc.distanceZoneWithTransitions[zone].distance)
      {
        break;
      }
      ini = lc.distanceZoneWithTransitions[zone].distance;
    }
    // For example, with remainder 467 in an entry that starts at 450, tileWidth 10 and 3 tiles:
    // RoundToInt(1.7) = 2, and 2 % 3 = 2.
    tile = Mathf.RoundToInt((remainder - ini) / tileWidth) % lc.tileZones[((int)lc.distanceZoneWithTransitions[zone].name)].tileList.Length;

    // C# % keeps the sign of a negative position, so the index is wrapped back into range here.
    if (tile < 0)
    {
      tile = lc.tileZones[((int)lc.distanceZoneWithTransitions[zone].name)].tileList.Length + tile;
    }
  }

  /// <summary>
  /// Iniciate position.
  /// No começo de cada fase é chamado este metodo para
  /// definir qual a primeira cena a ser exibida
  /// </summary>
  /// <param name="scrollPos">Scroll position.</param>
  /// <param name="lm">LayerManagerScript</param>
  public Transform iniPos(float scrollPos, LayerManagerScript lm)
  {
    Transform instance = null;

    float cowPosY = CowScript.Position.y;
    // No tile is spawned and null is returned when the cow is at a height of 50 or more.
    if (cowPosY < 50f)
    {
      int zone;
      int tile;
      getZoneTile(scrollPos, out zone, out tile);

      idZone = zone;

      instance = UnityEngine.Object.Instantiate(lc.tileZones[((int)lc.distanceZoneWithTransitions[zone].name)].tileList[tile]) as Transform;
      instance.parent = lc.transform;
      // The tile is placed at the scroll x position and at the layer's ZDist depth, with the
      // reference tile's rotation.
      instance.position = new Vector3(scrollPos, 0f, lm.ZDist);
      instance.localRotation = iniRot;
    }

    return instance;
  }
}
