/*
 * Serializable set of two button textures and the prefab for one item level.
 */
using UnityEngine;

[System.Serializable]
public class ItemAssets
{
	public Texture2D button0;
	public Texture2D button1;
	public Transform prefab;
}
