/*
 * Contract for a layer controller: map setup, tile bounds, and a starting transform built from a
 * scroll position and a layer manager.
 */
using UnityEngine;

public interface LayerControllerInterface
{
	void iniMap ();
	Bounds getTileBounds ();
	Transform iniPos (float scrollPos, LayerManagerScript lm);
}
