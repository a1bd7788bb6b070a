/*
 * Marker trait with movement type; its class adds no behaviour.
 */
using UnityEngine;

public class PixelTraitFlying : PixelTrait {
}
