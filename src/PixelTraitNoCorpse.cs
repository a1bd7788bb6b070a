/*
 * Marker; Death checks for it to skip leaving a corpse.
 */
using UnityEngine;

public class PixelTraitNoCorpse : PixelTrait {
	
	public override void Trigger ()
	{
	}
}
