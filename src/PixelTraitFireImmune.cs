/*
 * Marker; ignite spells and the ignite trait check for it.
 */
using UnityEngine;

public class PixelTraitFireImmune : PixelTrait {
}
