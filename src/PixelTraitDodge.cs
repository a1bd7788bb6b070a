/*
 * Gives a chance to dodge damage and shows a dodge text effect when it does.
 */
using UnityEngine;

public class PixelTraitDodge : PixelTrait {
	
	protected override bool IsApply ()
	{
		// Integer Range excludes 100, so the roll is 1 to 99 and 30 of those values succeed.
		if(Random.Range(1,100) <= 30)
		{
			return true;
		}
		return false;
	}
	
	protected override bool CanBeTriggered ()
	{
		return true;
	}
	
	public override void Trigger ()
	{
		if(IsApply())
		{
			// Sets the modifier equal to the whole incoming damage amount.
			GetComponent<PixelMinionView>().Controller.recivedDamageModifier = GetComponent<PixelMinionView>().Controller.damageRecived;
			Instantiate(Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Dodge"), transform.position, Quaternion.identity);
		}
	}
}
