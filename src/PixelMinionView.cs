/*
 * Drives the arena visuals and per-frame behaviour of one minion whose rules live in its
 * PixelMinion controller. Init must run first: it stores the controller, adds the hp bar and a
 * click collider, and places the minion at its owner's end of the lane. After that, Update counts
 * down the attack and stun timers each frame and, unless stunned, asks the controller to find
 * something to interact with. The controller then calls back into Move, Attack, Idle, DoAnim, Stun
 * and Death, which move the transform, play animations, spawn effects and update the game
 * manager's minion lists.
 */
using UnityEngine;

/// <summary>
/// Represents a view of the object PixelMinion.
/// 
/// This class is only used at PixelArena.
/// </summary>
public class PixelMinionView : MonoBehaviour {
	/// <summary>
	/// Set only by Init; every other member dereferences it, so none of them may run before Init.
	/// </summary>
	private PixelMinion controller;
	/// <summary>
	/// Static, so the prefab is loaded once when the class is first used and shared by every
	/// minion.
	/// </summary>
	private static GameObject hpBar = Resources.Load<GameObject>("Prefabs/Minion/hpBar");
	private static GameObject stunPrefab = Resources.Load<GameObject>("Graphics/Effects/Stunned");
	
	public PixelMinion Controller{
		get 
		{
			return controller;
		}
	}
	
	public GameObject HPBar {
		get {
			// Finds the copy that Init renamed to "hpBar"; this lookup fails if that name changes.
			return transform.FindChild("hpBar").gameObject;
		}
	}
	
	/// <summary>
	/// Seconds of stun left. Stun sets it and Update counts it down; while it is above zero,
	/// FindInteractable is skipped.
	/// </summary>
	public float stunDelay;
	
	/// <summary>
	/// Counted down each frame toward zero, and is decremented even while the minion is stunned.
	/// </summary>
	public float lastAttack;
	
	void Update () {
		if(lastAttack > 0)
		{
			lastAttack -= Time.deltaTime;
		}
		
		if(stunDelay > 0){
			stunDelay -= Time.deltaTime;
			// Returning here skips FindInteractable, which is what freezes a stunned minion.
			return;
		}
		controller.FindInteractable();
	}

	/// <summary>
	/// Initialize the PixelMinionView with a given controller.
	/// This also creates UI, sets minion to correct postion and applies correct scale.
	/// </summary>
	/// <param name='pm'>
	/// Controller for this view.
	/// </param>
	public void Init(PixelMinion pm)
	{
		controller = pm;
		
		// Each minion gets its own copy of the shared hp bar prefab, parented so it follows the
		// minion.
		GameObject copy = Object.Instantiate(hpBar);
		copy.transform.parent = gameObject.transform;
		copy.transform.localPosition = new Vector3(0,1.3f,-5);
		copy.name = "hpBar";
		
		// Lowers the model by 0.9 inside the view, which offsets the bar's 1.3 height.
		controller.Model.transform.localPosition -= new Vector3(0, 0.9f, 0);
		
		// Player minions use tile 0 of their lane and all others use the last tile
		// (PixelTerrain.x-1).
		Vector3 position = controller.ObjectOwner == Owner.player ? PixelTerrain.GetTilePosition(0, controller.Lane) : PixelTerrain.GetTilePosition(PixelTerrain.x-1, controller.Lane);
		
		// Player minions start 2 units left of tile 0 and enemies 2 units right of the last tile,
		// both 0.5 closer in z. For example, a tile at x=0 puts a player minion at x=-2. A neutral
		// owner leaves the position unchanged.
		if(controller.ObjectOwner == Owner.player)
		{
			transform.position = new Vector3(position.x-2f, position.y, position.z-0.5f);
		}
		else if (controller.ObjectOwner == Owner.enemy)
		{
			transform.position = new Vector3(position.x+2f, position.y, position.z-0.5f);
		}
		
		// Unity only sends OnMouseDown to objects with a collider, so clicking the minion depends
		// on this 2x2x2 box.
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.size = Vector3.one * 2;
		
		if(controller.Model.GetComponent<MinionSounds>() != null)
		{
			controller.Model.GetComponent<MinionSounds>().enabled = true;
		}
		 
		// Scale and rotation depend on the owner, so they are set last, once the controller is
		// known.
		SetDirection();
	}
	
	/// <summary>
	/// Sets correct scale and rotation.
	/// </summary>
	public void SetDirection()
	{
		if(controller.ObjectOwner == Owner.player)
		{
			transform.localScale = new Vector3(1,1,1);
			transform.localEulerAngles = new Vector3(0,0,0);
		}
		else
		{
			// Enemy minions are turned 180 degrees about y and their z scale is flipped, so they
			// face the other way.
			transform.localScale = new Vector3(1,1,-1);
			transform.localEulerAngles = new Vector3(0,180,0);
		}
	}
	
	/// <summary>
	/// Moves the minion.
	/// </summary>
	public void Move()
	{
		// A Rooted component blocks all movement, including the end-of-field check below.
		if(GetComponent<Rooted>() != null)
		{
			return;
		}
		 
		// Speed is in units per second. Player minions move toward +x and all others toward -x.
		if(controller.ObjectOwner == Owner.player)
		{
			transform.position += new Vector3(controller.Speed*Time.deltaTime,0,0); 
		}
		else
		{
			transform.position -= new Vector3(controller.Speed*Time.deltaTime,0,0);
		}
		
		// Reaching the opposite end makes the controller remove the minion from the field.
		if(PixelTerrain.IsAtTheEnd(controller.ObjectOwner, transform.position.x))
		{
			controller.LeaveField();
		}
	}
	
	/// <summary>
	/// Plays attack animation.
	/// </summary>
	public void Attack()
	{
		controller.Model.GetComponent<Animation>().CrossFade("attack");
		
		if(controller.AttackEffect != null)
		{
			// The attack effect is spawned under the minion's parent, not the minion, so it does
			// not move or turn with the minion.
			GameObject effect = Instantiate(controller.AttackEffect, transform.position, Quaternion.identity);
			effect.transform.parent = this.transform.parent;
			effect.transform.position = new Vector3(effect.transform.position.x, effect.transform.position.y, effect.transform.position.z-3);
			if(controller.ObjectOwner == Owner.enemy)
			{
				effect.transform.eulerAngles = new Vector3(0, 180, 0);
			}
		}
		
		// Damage is delayed by GeneralSettings.DamageDelay so it lands during the attack
		// animation, not at its start.
		Invoke("DoDamage", GeneralSettings.DamageDelay);
		// PlayQueued starts idle only after the attack cross-fade has finished.
		Idle();
	}
	
	public void DoDamage()
	{
			// Ranged attackers spawn a PixelProjectile set up with this controller instead of
			// calling the controller's DoDamage right away.
			if(controller.hasProjectile)
			{
				GameObject clone = Object.Instantiate(controller.Projectile);
				PixelProjectile pp = clone.AddComponent<PixelProjectile>();
				pp.Init(controller);
			}
			else
			{
				controller.DoDamage();
			}
	}
	
	/// <summary>
	/// Plays idle animation.
	/// </summary>
	public void Idle()
	{
		controller.Model.GetComponent<Animation>().PlayQueued("idle");
	}
	
	public void Stun(float delay)
	{
		// A stun-immune minion only shows a text effect; stunDelay is left as it was.
		if(GetComponent<PixelTraitStunImmune>() != null)
		{
			Instantiate(Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_StunImmune"), transform.position, Quaternion.identity);
			return;
		}
		
		// Replaces the remaining time instead of adding to it. A 2 s stun while 1 s is left leaves
		// 2 s.
		stunDelay = delay;
		GameObject stunEffect = Object.Instantiate(stunPrefab);
		stunEffect.transform.parent = transform;
		stunEffect.transform.localPosition = Vector3.zero;
		stunEffect.name = "StunEffect";
		
		// The stun visual removes itself after the same delay, so it matches the timer.
		GameObject.Destroy(stunEffect, delay);
	}
	
	/// <summary>
	/// Plays walk animation.
	/// </summary>
	public void DoAnim()
	{
		// Skips animation when the model is gone.
		if(controller.Model == null){return;}
		if(controller.State == InteractableState.move)
		{
			controller.Model.GetComponent<Animation>().CrossFade("move");
		}
		else
		{
			controller.Model.GetComponent<Animation>().CrossFade("idle");
		}
	}
	
	public void Death()
	{
		if(controller.Model.GetComponent<MinionSounds>() != null)
		{
			controller.Model.GetComponent<MinionSounds>().PlayDeathSound();
		}

		// A minion with the no-corpse trait leaves no DeadMinion. It spawns a plain effect only
		// when the controller has no death effect of its own.
		if(GetComponent<PixelTraitNoCorpse>() != null)
		{
			if(!controller.HasDeathEffect)
				Instantiate(Resources.Load("Graphics/Effects/DeathEffect_NoCorpse"), transform.position, Quaternion.identity);
		}
		else
		{
			// The corpse records its lane and owner and is added to deadMinions, the list that
			// raise spells draw on.
			GameObject go = Instantiate(Resources.Load("Graphics/Effects/DeathEffect_Prefab"), transform.position, Quaternion.identity) as GameObject;
			go.GetComponent<DeadMinion>().lane = gameObject.GetComponent<PixelMinionView>().Controller.Lane;
			go.GetComponent<DeadMinion>().owner = gameObject.GetComponent<PixelMinionView>().Controller.ObjectOwner;
			Common.gameManager.deadMinions.Add(go);
		}
		
		// Any owner other than player goes through the enemy branch and its list.
		if(controller.ObjectOwner == Owner.player)
		{
			Common.enemy.SmackTalk(SmackTalkType.playerMinionDied);
			Common.gameManager.playerMinions.Remove(gameObject);
		}
		else
		{
			Common.enemy.SmackTalk(SmackTalkType.enemyMinionDied);
			Common.gameManager.enemyMinions.Remove(gameObject);
		}
	}
	
	/// <summary>
	/// Raises the mouse down event if player has clicked the minion.
	/// </summary>
	private void OnMouseDown()
	{
		// Clicks on dead minions are ignored.
		if(controller.IsDead){return;}
		// Only the player's own minions play the selection sound. The sound component is found on
		// the child named "model".
		if (controller.ObjectOwner == Owner.player && transform.Find("model").GetComponent<MinionSounds>() != null){
			transform.Find("model").GetComponent<MinionSounds>().PlaySelectionSound();
		} 
		
		
		// Copies the controller's stats into a SheetData, shown in the character sheet with false
		// as the second argument.
		SheetData sd = new SheetData();
		sd.Image = controller.Icon;
		sd.Name = controller.MinionName;
		sd.AtkSpeed = controller.AttackSpeed.ToString();
		sd.Damage = controller.Damage.ToString();
		sd.Description = controller.Description;
		sd.HP = controller.MaxHP.ToString();
		sd.Traits = controller.TraitsString;
		
		CharacterSheet.Instance.SetData(sd, false);
	}
}
