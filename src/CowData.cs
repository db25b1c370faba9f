using UnityEngine;

public static class CowData
{
	/// <summary>
	/// One per COW_ID.
	/// </summary>
	public static int NumCows = System.Enum.GetValues(typeof(COW_ID)).Length;
	
	/// <summary>
	/// Launch caps, set from the launch upgrade when the cow is reset.
	/// </summary>
	public static float VelMaxFinger;
	public static float VelMaxImpulse;
	
	/// <summary>
	/// Total distance at which a level starts: 0, 300, 900, 1800 and so on.
	/// </summary>
	public static float calculateDistance(int level)
	{
		return 150f * level * (level + 1);
	}
	
	/// <summary>
	/// The level reached with this total distance, the inverse of calculateDistance.
	/// </summary>
	public static int calculateLevel(float totalDistance)
	{
		int level = 0;
		while(calculateDistance(level + 1) <= totalDistance)
		{
			level++;
		}
		return level;
	}
	
	/// <summary>
	/// Distance of one round that passes the given stage of the map.
	/// </summary>
	public static float calculateDistanceByStage(int stage)
	{
		return new MapLayerControllerInterface(null).calculateDistanceByZone(stage);
	}
	
	public static Object getCowPrefab(COW_ID idCow)
	{
		return (Resources.Load("Cows/" + idCow) as GameObject).GetComponent<CowScript>();
	}
}
