/*
 * Reads one spell's data by id, collects its targets and applies its effect once. The caller must
 * set castedOnTile and place this object before calling Init, because target search uses both.
 * Init runs Create, which reads name, radius, duration, types, ids and damage from SpellIOManager.
 * GetTargets then reads effectType, targetType and range, and Execute walks the targets and
 * applies the effect to each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PixelSpell : MonoBehaviour
{		
	private int id = 1;
	
	private float damage = 0;
	private string spellName = "";
	
	private float duration = 0;
	private float range = 0;

	private SpellTargetType targetType;
	private SpellEffectType effectType;

    public GameObject castedOnTile = null;
    
    /// <summary>
    /// Minion id used by transformation and raise; read only for those effects.
    /// </summary>
    private int transformToMinionWithID = 0;
    private int terrainObjectID = 0;
    
    /// <summary>
    /// Obstacle removed by the delayed Destroy call; only a tileModifier spell with a positive
    /// duration sets it.
    /// </summary>
    private PixelObstacle toDestroy = null;
		
	/// <summary>
	/// Filled by GetTargets; for the "all" target type it refers to a game manager list itself, not
	/// a copy.
	/// </summary>
	private List<GameObject> targets = new List<GameObject>();
	
	enum SpellTargetType {
		single,
		lane,
		all,
		area
	}
	
	enum SpellEffectType {
		damage,
		tileModifier,
		transformation,
		dot,
        raise,
		heal,
		possess,
		healdamage,
		ignite,
		repair
	}
	
	public void Init(int ID){
		id = ID;
		
		Create();
		GetTargets();
		Execute();		
	}
	
	void Create ()
	{
		SimpleJSON.JSONNode data = SpellIOManager.Instance.GetDataByID(id);
		
		spellName 	= (string)data["name"];
		gameObject.name = spellName;

		// Radius is in tiles and range in world units. For example, a radius of 2 gives 5.2.
		range		= data["radius"].AsInt * 2.6f;
		duration 	= data["duration"].AsInt;	
		
		GetEffectType((string)data["effectType"]);
		GetTargetType((string)data["target"]);
		
		// Extra ids are read only for the effects that use them.
		if(effectType == SpellEffectType.transformation || effectType == SpellEffectType.raise)
		{
			transformToMinionWithID = data["transformToMinionWithID"].AsInt;
		}
		
		if(effectType == SpellEffectType.tileModifier)
		{
			terrainObjectID = data["terrainObjectID"].AsInt;
		}
		
		damage = data["dmg"].AsInt;
		
		Debug.Log(spellName + " casted");
	}
	
	void GetTargets()
	{
		if(targetType == SpellTargetType.all)
		{
			if(effectType == SpellEffectType.raise)
			{
				// Raise spells target corpses; every other "all" spell hits all enemy minions
				// regardless of distance.
				targets = Common.gameManager.deadMinions;
			}
			else
			{
				targets = Common.gameManager.enemyMinions;
			}
			return;
		}
		
		// Tile modifiers act on the cast tile itself, for any target type other than "all".
		if(effectType == SpellEffectType.tileModifier)
		{
			targets.Add(castedOnTile);
			return;
		}
		
		List<GameObject> objs;
		
		if(effectType == SpellEffectType.heal)
		{
			objs = Common.gameManager.playerMinions;
		}
		else if (effectType == SpellEffectType.healdamage)
		{
			objs = new List<GameObject>();
			objs.AddRange(Common.gameManager.enemyMinions);
			objs.AddRange(Common.gameManager.playerMinions);
		}
		else if(effectType == SpellEffectType.repair)
		{
			// Repair picks the player's buildings on the cast tile's lane, with no distance check.
			foreach(PixelInteractable inter in Common.gameManager.interactableInGame[castedOnTile.GetComponent<Tile>().lane])
			{
				if(inter.ObjectType == PixelObjectType.building && inter.ObjectOwner == Owner.player)
				{
					targets.Add(inter.Model);
				}
			}			
			return;
		}
		else
		{
			objs = Common.gameManager.enemyMinions;
		}
		
		
		foreach(GameObject go in objs) 
		{
			if(go == null)
			{
				continue;
			}
			
			// Distance is measured in x and y only, from this spell object's position. The lane
			// type also requires the minion's lane to match the cast tile's lane.
			if(Vector2.Distance(go.transform.position, transform.position) < range) 
			{
				if(targetType == SpellTargetType.lane && go.GetComponent<PixelMinionView>().Controller.Lane == castedOnTile.GetComponent<Tile>().lane)
				{
					targets.Add(go);
				}
				else if(targetType == SpellTargetType.area)
				{
					targets.Add(go);
				}
			}
		}
	}
	
	void Execute()
	{
		if(targets.Count == 0)
		{
			// A spell with no targets removes itself after one second.
			Destroy(gameObject, 1);
			return;
		}
		
		
		for(int i = 0; i < targets.Count; i++) 
		{
			GameObject go = targets[i];
			if ( go == null ) {
				continue;
			}
			if(effectType == SpellEffectType.damage) 
			{
				PixelMinionView pmv = go.GetComponent<PixelMinionView>();
				pmv.Controller.RecieveDamage((int)damage,null,true);
			}
			else if (effectType == SpellEffectType.transformation)
			{
				PixelMinionView pmv = go.GetComponent<PixelMinionView>();
				int lane = pmv.Controller.Lane;
				Owner owner = pmv.Controller.ObjectOwner;
				
				GameObject go2 = Common.gameManager.AddMinion(lane, transformToMinionWithID, owner);
				go2.transform.position = go.transform.position;
				
				// The new minion takes the old one's position, lane and owner before the old one
				// is destroyed.
				go.GetComponent<PixelMinionView>().Controller.Destroy();
			}
			else if (effectType == SpellEffectType.dot) 
			{
				DamageOverTime dot = go.AddComponent<DamageOverTime>();
				dot.Duration = duration;
				dot.Effect = gameObject;
				dot.damage = (int)damage;
				// Unity defers Destroy to the end of the frame, so the loop still processes the
				// remaining targets.
				Destroy(gameObject);
			}
			else if (effectType == SpellEffectType.tileModifier) 
			{
				PixelObstacle obsts = new PixelObstacle(go, terrainObjectID, Owner.player, true);
                if (duration > 0)
                {
                	toDestroy = obsts;
                    // Invoke calls this class's parameterless Destroy by name after duration
                    // seconds to remove the placed obstacle.
                    Invoke("Destroy", duration);
                }
			} 
			else if (effectType == SpellEffectType.raise) 
			{
				DeadMinion dm = go.GetComponent<DeadMinion>();
				GameObject go2 = Common.gameManager.AddMinion(dm.lane, transformToMinionWithID, Owner.player);
				go2.transform.position = go.transform.position;
				
				// The corpse object is destroyed, but it stays in deadMinions.
				Destroy(go);
			}
			else if(effectType == SpellEffectType.heal)
			{
				PixelMinionView pmv = go.GetComponent<PixelMinionView>();
				pmv.Controller.Heal(pmv.Controller.MaxHP);
			}
			else if(effectType == SpellEffectType.possess)
			{
				PixelMinionView pmv = go.GetComponent<PixelMinionView>();
				pmv.Controller.SetOwner(Owner.player);
				Debug.Log("Possess casted on :" +go.name);
			}
			else if(effectType == SpellEffectType.healdamage)
			{
				// Healdamage fully heals player minions and damages all others in range.
				if(go.GetComponent<PixelMinionView>().Controller.ObjectOwner == Owner.player)
				{
					PixelMinionView pmv = go.GetComponent<PixelMinionView>();
					pmv.Controller.Heal(pmv.Controller.MaxHP);
				}
				else
				{
					PixelMinionView pmv = go.GetComponent<PixelMinionView>();
					pmv.Controller.RecieveDamage((int)damage,null,true);
				}
			}
			else if(effectType == SpellEffectType.ignite)
			{
				// Ignite skips fire-immune targets and any target already carrying a
				// DamageOverTime: 2 damage for 3 seconds.
				if(go.GetComponent<PixelTraitFireImmune>() == null && go.GetComponent<DamageOverTime>() == null)
				{
					DamageOverTime dot = go.AddComponent<DamageOverTime>();
					dot.Effect = Resources.Load<GameObject>("Graphics/Effects/Fire");
					dot.damage = 2;
					dot.Duration = 3;
				}
			}
			else if(effectType == SpellEffectType.repair)
			{
				// Repair restores a quarter of max HP, rounded up. For example, max HP 10 gives 3.
				int h = Mathf.CeilToInt(go.GetComponent<PixelBuildingView>().controller.MaxHP * 0.25f);
				go.GetComponent<PixelBuildingView>().controller.Heal(h);
			}
		}
	}
	
	/// <summary>
	/// Strings other than the three listed leave targetType at its default, single.
	/// </summary>
	void GetTargetType (string tt)
	{
		switch (tt) {
			case "lane": 
				targetType = SpellTargetType.lane;
				break;
		
			case "area": 
				targetType = SpellTargetType.area;
				break;
		
			case "all": 
				targetType = SpellTargetType.all;
				break;
		}
	}
	
	void GetEffectType (string et)
	{
		try {
			// Names must match an enum member exactly. On failure, effectType keeps its previous
			// value, the first member (damage) if never set.
			effectType = (SpellEffectType)Enum.Parse(typeof(SpellEffectType), et);
		} catch (ArgumentException) {
			Debug.LogError(et + " is not a member of EffectType!");
		}
	}
	
	/// <summary>
	/// Only acts when a tileModifier spell stored an obstacle to remove.
	/// </summary>
	void Destroy()
	{
		if (toDestroy != null)
        {
        	toDestroy.Destroy();
       	}
	}
}
