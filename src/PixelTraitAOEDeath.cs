/*
 * On trigger, damages enemy minions near this minion in its lane.
 */
using UnityEngine;

public class PixelTraitAOEDeath : PixelTrait {
	
	protected override bool IsApply ()
	{
		return true;
	}
	
	protected override bool CanBeTriggered ()
	{
		return true;
	}
	
	public override void Trigger ()
	{
		int lane = GetComponent<PixelMinionView>().Controller.Lane;
		
		Debug.Log("BOOM");
		
		for(int i = 0; Common.gameManager.interactableInGame[lane].Count > i; i++)
		{
			PixelInteractable inter = Common.gameManager.interactableInGame[lane][i];
			if(inter == null)
			{
				continue;
			}
			
			if(inter.ObjectType == PixelObjectType.minion)
			{
				// Only minions owned by a different side are hit, within 4 units along x.
				if(inter.ObjectOwner != GetComponent<PixelMinionView>().Controller.ObjectOwner)
				{
					if(Mathf.Abs(inter.Model.transform.position.x - transform.position.x) < 4)
					{
						// Damage scales with the victim's tier, for example tier 2 takes 6, and
						// names this minion's controller as the attacker.
						inter.RecieveDamage(((PixelMinion)inter).Tier * 3, GetComponent<PixelMinionView>().Controller , false);
					}
				}
			}
		}
	}
}
