using UnityEngine;

/// <summary>
/// Fixed values of the game scene.
/// </summary>
public static class GameData
{
	public static readonly Vector3 SystemGravity = new Vector3(0f, -9.81f, 0f);
	
	/// <summary>
	/// Where the camera starts a round, seen with fov 13.
	/// </summary>
	public static readonly Vector3 CAMERA_INITIAL_PLANE_POSITION = new Vector3(0f, 2f, -45f);
	
	/// <summary>
	/// Where the camera stands while the cow is dragged, seen with fov 35.
	/// </summary>
	public static readonly Vector3 CAMERA_DRAG_PLANE_POSITION = new Vector3(0f, 3f, -16f);
}
