/// <summary>
/// Empty marker; `PixelTraitPoison` skips any target that has this component.
/// </summary>
public class PixelTraitPosionImmune : PixelTrait
{
	
}
