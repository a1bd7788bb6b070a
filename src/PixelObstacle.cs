using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Represents a Pixel Obstacle, it can attack and receive damage.
/// This is done to be consistent with PixelMinions.
/// </summary>
public class PixelObstacle : PixelInteractable {

	protected PixelObstacleType pot;
	
	protected GameObject parentTile;
	
	private PixelObstacleView view;
	
	private bool isRooter;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="PixelObstacle"/> class.
	/// </summary>
	/// <param name='parentTile'>
	/// Parent tile. A tile that will be parent to this obstacle. Used to get lane of the tile.
	/// </param>
	/// <param name='obsID'>
	/// Obstacle identifier. If not set, it will be random.
	/// </param>
	public PixelObstacle(GameObject parentTile, int obsID = -1, Owner o = Owner.neutral, bool destroyOnTurnEnd = false) : base(parentTile.GetComponent<Tile>().lane)
	{ 
		this.parentTile = parentTile;
		lane			= parentTile.GetComponent<Tile>().lane;
		owner 			= o;
		
		// Only ID 2 becomes a building. Every other ID is an obstacle.
		objectType 		= (obsID != 2) ? PixelObjectType.obstacle : PixelObjectType.building;
		
		// Every obstacle carries SubType.building, so building-slayer traits apply to them too.
		objectSubTypes.Add(SubType.building);
		attackSpeed = 1.0f;
		
		if(destroyOnTurnEnd)
		{
			// Only turn-limited obstacles subscribe to the turn end.
			TurnManager.Instance.TurnEndEvent += TurnEnd;
		}
		
		// The ID must be settled here, because the data lookup below reads id.
		if(obsID < 0)
		{
			GetRandomObstacle();
		}
		else
		{
			id = obsID;
		}		
		
		SimpleJSON.JSONNode data = TerrainObjectIOManager.Instance.GetDataByID(id);
		
		prefab = Resources.Load("Prefabs/Objects/" +(string)data["prefab"]) as GameObject;
		
		damage	 = data["dmg"].AsInt;
		actualHP = maxHP = data["hp"].AsInt;
		name	 = (string)data["name"];
		description = (string)data["desciption"];
		isRooter = data["rooter"].AsBool;
		
		Init();
	}
	
	/// <summary>
	/// Finds the next interactable on the same lane.
	/// </summary>
	public void FindInteractable()
	{
		// The current target is kept while alive. Attack drops it once it leaves range.
		if(target != null && !target.IsDead)
		{
			Attack();
			return;
		}
		
		for(int i = 0; i < Common.gameManager.interactableInGame[lane].Count ; i++) // all interactables in lane
		{
			PixelInteractable inter = Common.gameManager.interactableInGame[lane][i];
			// Only living minions qualify. The first enemy in list order is chosen, not the
			// nearest.
			if(inter.IsDead || inter.ObjectType != PixelObjectType.minion)
			{
				continue;
			}
			if(this.InAttackRange(inter.Model.transform.position))
			{
				if(inter.ObjectOwner != this.ObjectOwner)
				{
					target = inter;
					return;
				}
			}
		}
	}
	
	public PixelMinion GetNextTarget()
	{
		for(int i = 0; i < Common.gameManager.interactableInGame[lane].Count ; i++) // all interactables in lane
		{
			PixelInteractable inter = Common.gameManager.interactableInGame[lane][i];
			if(inter.IsDead || inter.ObjectType != PixelObjectType.minion)
			{
				continue;
			}
			if(this.InAttackRange(inter.Model.transform.position))
			{
				if(inter.ObjectOwner != this.ObjectOwner)
				{
					return inter as PixelMinion;
				}
			}
		}
		
		return null;
	}
	
	protected virtual void Attack()
	{
		// lastAttack counts up in PixelObstacleView. With attackSpeed 1.0, at most one hit lands
		// per second.
		if(view.lastAttack > attackSpeed)
		{
			if(!this.InAttackRange(target.Model.transform.position))
			{
				target = null;
				return;
			}
			
			DoDamage();
			view.lastAttack = 0;
		}
	}
	
	/// <summary>
	/// Gets the random obstacle.
	/// </summary>
	public void GetRandomObstacle()
	{
		SimpleJSON.JSONNode jn;
		List<int> ls;
		// At least one record must be randomGenerated and list PixelTerrain.MissionID, or this
		// loop never ends.
		do
		{
			ls = new List<int>();
			id = Random.Range(0, TerrainObjectIOManager.Instance.DataCount);
			jn = TerrainObjectIOManager.Instance.GetDataByID(id);
			for(int j = 0; j < jn["missionID"].Count; j++)//if the object belongs to this mission then may generate, else not
			{
				ls.Add(jn["missionID"][j].AsInt);
			}
		} while(!jn["randomGenerated"].AsBool || !ls.Contains(PixelTerrain.MissionID)); //if random generated then true (true for every row, false for specific mission)
	}
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private void Init()
	{								
		CreateView();
	}
	
	/// <summary>
	/// Create a view of this obstacle.
	/// </summary>
	protected override void CreateView()
	{
		model = Object.Instantiate(prefab);
		model.tag = "terrainElement";
		model.transform.localScale = Vector3.one;
		model.transform.parent = parentTile.transform;
		// The model sits one unit along -z from its tile.
		model.transform.localPosition = -Vector3.forward;
		
		if(model.GetComponent<TerrainObjectEffect>() != null)
		{
			damageEffect = model.GetComponent<TerrainObjectEffect>().damageEffect;
			deathEffect = model.GetComponent<TerrainObjectEffect>().deathEffect;
		}
		
		// Buildings get no PixelObstacleView, so no Update drives their targeting.
		if(objectType != PixelObjectType.building)
		{
			view = model.AddComponent<PixelObstacleView>();
			view.Init(this);
		}
		
		if(isRooter)
		{
			model.AddComponent<Rooter>().parent = this;
		}
	}
	
	/// <summary>
	/// Building-slayer attackers destroy it in one hit. Others deal a third of maxHP rounded up,
	/// e.g. maxHP 10 gives 4, so three hits always suffice.
	/// </summary>
	protected override void SpecialDamageRecieve(PixelInteractable attacker)
	{
		if(attacker.HasTrait(TraitType.damage, SubType.building))
		{
			damageRecived = maxHP;
		}
		else
		{
			damageRecived = Mathf.CeilToInt(maxHP/3f);
		}
	}
}
