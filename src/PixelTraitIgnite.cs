/*
 * Sets the attacked minion on fire unless it is fire immune.
 */
using UnityEngine;

public class PixelTraitIgnite : PixelTrait {
	
	protected override bool IsApply ()
	{
		if(GetComponent<PixelMinionView>().Controller.Target.ObjectType == PixelObjectType.minion )
			return true;
		return false;
	}
	
	protected override bool CanBeTriggered ()
	{
		// A Unity component converts to true when it exists, so an immune target blocks the burn.
		if((GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.GetComponent<PixelTraitFireImmune>())
		{
			return false;
		}
		return true;
	}
	
	public override void Trigger ()
	{
		// Because of short-circuit evaluation, the cast to PixelMinion in CanBeTriggered runs only
		// after IsApply confirmed a minion target.
		if(IsApply() && CanBeTriggered())
		{
			var dot = (GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.GetComponent<DamageOverTime>();
			// A new burn gets the fire visual. An existing one only has its damage and duration
			// reset to 2 and 3.
			if(dot == null)
			{
				dot = (GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.AddComponent<DamageOverTime>();
				dot.Effect = Resources.Load<GameObject>("Graphics/Effects/Fire");
			}
			dot.damage = 2;
			dot.Duration = 3;
		}
	}
}
