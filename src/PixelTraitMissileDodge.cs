using UnityEngine;

public class PixelTraitMissileDodge : PixelTrait {
	
	protected override bool IsApply ()
	{
		// Same 30-in-99 roll, applied only when the attacker shoots projectiles; a spell has no attacker.
		PixelInteractable attacker = GetComponent<PixelMinionView>().Controller.attacker;
		if(Random.Range(1,100) <= 30 && attacker != null && attacker.hasProjectile)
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
			GetComponent<PixelMinionView>().Controller.recivedDamageModifier = GetComponent<PixelMinionView>().Controller.damageRecived;
			Instantiate(Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Dodge"), transform.position, Quaternion.identity);
		}
	}
}
