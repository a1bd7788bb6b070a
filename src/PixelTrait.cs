/*
 * Base trait component plus a factory that maps trait names from data to components. Each trait
 * has a TraitType category and name, and subclasses override IsApply, CanBeTriggered and Trigger
 * to act. In the base class both checks return true and Trigger does nothing, so traits made as a
 * plain PixelTrait only carry a name and a type.
 */
using UnityEngine;

public enum TraitType{
	none,
	defense,
	movement,
	resource,
	death,
	damage,
	other
}

public class PixelTrait :  MonoBehaviour{
	
	/// <summary>
	/// Stays "other" unless Init sets it; CreateTrait always calls Init for known names.
	/// </summary>
	private TraitType type = TraitType.other;
	public string TraitName;
	
	public TraitType traitType
	{
		get{return type;}
	}
	
	public void Init(TraitType tt)
	{
		type = tt;
	}	
	
	protected virtual bool IsApply ()
	{
		return true;
	}
	
	protected virtual bool CanBeTriggered ()
	{
		return true;
	}
	
	public virtual void Trigger ()
	{
		
	}
	
	/// <summary>
	/// Adds the matching component to subject, sets its category, stores the name and returns it.
	/// Unknown names log an error.
	/// </summary>
	public static PixelTrait CreateTrait(string name, GameObject subject)
	{
		PixelTrait pt = null;
		
		switch (name) {
			case "thorns":
				pt = subject.AddComponent<PixelTraitThorns>();
				pt.Init(TraitType.defense);
				break;
			
			case "nocorpse":
				pt 				= subject.AddComponent<PixelTraitNoCorpse>();
				pt.Init(TraitType.death);
				break;
			
			case "flying":
				pt 				= subject.AddComponent<PixelTraitFlying>();
				pt.Init(TraitType.movement);
				break;
			
			case "scout":
				pt 				= subject.AddComponent<PixelTrait>();
				pt.Init(TraitType.movement);
				// Scout also doubles speed through the subject's PixelMinionView controller, so it
				// needs that view.
				subject.GetComponent<PixelMinionView>().Controller.speedModifier = 2;
				break;
			
			case "manadigger":
				pt 				= subject.AddComponent<PixelTrait>();
				pt.Init(TraitType.other);
				break;
			
			case "golddigger":
				pt 				= subject.AddComponent<PixelTrait>();
				pt.Init(TraitType.other);
				break;
				
			case "dodge":
				pt 				= subject.AddComponent<PixelTraitDodge>();
				pt.Init(TraitType.defense);
				break;
				
			case "missiledodge":
				pt 				= subject.AddComponent<PixelTraitMissileDodge>();
				pt.Init(TraitType.defense);
				break;

			case "stunimmune":
				pt 				= subject.AddComponent<PixelTraitStunImmune>();
				pt.Init(TraitType.other);
				break;
			
			case "stun":
				pt 				= subject.AddComponent<PixelTraitStun>();
				pt.Init(TraitType.damage);
				break;
			
			case "poison":
				pt 				= subject.AddComponent<PixelTraitPoison>();
				pt.Init(TraitType.damage);
				break;
				
			case "poisonimmune":
				pt 				= subject.AddComponent<PixelTraitPosionImmune>();
				pt.Init(TraitType.other);
				break;
				
			case "ignite":
				pt 				= subject.AddComponent<PixelTraitIgnite>();
				pt.Init(TraitType.damage);
				break;
				
			case "fireimmune":
				pt 				= subject.AddComponent<PixelTraitFireImmune>();
				pt.Init(TraitType.other);
				break;
				
			// Each slayer variant sets the subtype it targets; siege uses the same class against
			// buildings.
			case "demonslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.demon;
				pt.Init(TraitType.damage);
				break;
				
			case "undeadslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.undead;
				pt.Init(TraitType.damage);
				break;
				
			case "humanslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.human;
				pt.Init(TraitType.damage);
				break;
				
			case "magicslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.magical;
				pt.Init(TraitType.damage);
				break;
							
			case "holyslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.holy;
				pt.Init(TraitType.damage);
				break;
				
			case "flyingslayer":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.flying;
				pt.Init(TraitType.damage);
				break;
			
			case "carrion":
				pt 				= subject.AddComponent<PixelTrait>();
				pt.Init(TraitType.other);
				break;
				
			case "siege":
				pt 				= subject.AddComponent<PixelTraitSlayer>();
				(pt as PixelTraitSlayer).subTypeToApply = SubType.building;
				pt.Init(TraitType.damage);
				break;
				
			case "aoe":
				pt 				= subject.AddComponent<PixelTraitAOE>();
				pt.Init(TraitType.other);
				break;
				
			case "aoedeath":
				pt 				= subject.AddComponent<PixelTraitAOEDeath>();
				pt.Init(TraitType.death);
				break;
				
			default:
				Debug.LogError("Trait '" + name +"' not implemented!");
				break;
		}
		
		pt.TraitName = name;
		
		return pt;
		
	}
}
