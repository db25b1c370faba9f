/*
 * Gadget item categories: parachute, gas bottle, spring and three impulse variants.
 */
using UnityEngine;

public enum ItemCategory
{
	PARACHUTE,
     	GASBOTTLE,
      	IMPULSE90,	
      	IMPULSE45,
        SPRING,
        IMPULSE0
}
