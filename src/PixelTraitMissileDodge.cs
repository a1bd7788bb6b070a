using UnityEngine;

public class PixelTraitMissileDodge : PixelTrait {
	
	protected override bool IsApply ()
	{
		// Same 30-in-99 roll, applied only when this minion itself has a projectile.
		if(Random.Range(1,100) <= 30 && GetComponent<PixelMinionView>().Controller.hasProjectile)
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
