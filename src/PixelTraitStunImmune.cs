/// <summary>
/// Trait with only an empty constructor; it adds nothing to its `PixelTrait` base.
/// </summary>
public class PixelTraitStunImmune : PixelTrait
{
	public PixelTraitStunImmune()
	{
		
	}
}
