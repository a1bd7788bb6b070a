/*
 * Marker trait; its class adds nothing to PixelTrait.
 */
using UnityEngine;

public class PixelTraitAOE : PixelTrait {
	
}
