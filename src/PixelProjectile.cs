/*
 * Moves a projectile fired by a minion or building along its lane and applies the shooter's damage
 * to the first enemy it reaches. Init must run first: it places the projectile at the shooter, and
 * until then Update does nothing. Update moves it 9 units per second, right for owner 0 and left
 * otherwise, checks for a target, and destroys it after Range + 1 units of travel with no hit.
 */
using UnityEngine;

public class PixelProjectile : MonoBehaviour {

	public PixelInteractable parent;

	bool initialized = false;
	private float startX;
	bool canMove = true;
	/// <summary>
	/// Loaded by the first Init and shared by all projectiles (Unity allows no loading in a
	/// script's initializers). A missing asset leaves it null, which DestroyProjectile checks.
	/// </summary>
	static GameObject hitEffectPrefab;
	
	/// <summary>
	/// Initialize the Projectile.
	/// </summary>
	/// <param name="p">P.</param>
	public void Init(PixelInteractable p) {
		if( hitEffectPrefab == null ) {
			hitEffectPrefab = Resources.Load<GameObject>("Graphics/Effects/ProjectileHit");
		}
		parent = p;
		if( parent.ObjectType == PixelObjectType.minion ) {
			transform.position = ( parent as PixelMinion ).GO.transform.position;
		} else {
			transform.position = parent.Model.transform.position;
		}
		startX = transform.position.x;
		initialized = true;
		gameObject.name = parent.Name + "_Projectile";
	}
	
	void Update () {
		if( !initialized || !canMove) return;
		
		if( parent.ObjectOwner == 0 ) {
			transform.position += Vector3.right * Time.deltaTime * 9;

		} else {
			transform.position += Vector3.left * Time.deltaTime * 9;

		}
		FindTarget( );
		
		if( Mathf.Abs( startX - transform.position.x ) >= parent.Range + 1) {

				Destroy( gameObject );

		}
	}

	void FindTarget() {

		foreach( var item in Common.gameManager.interactableInGame[ parent.Lane ] ) {

			// Skipped: entries with negative MaxHP, the shooter's own side, collectibles, and, for
			// building shooters, anything that isn't a minion.
			if( item.MaxHP < 0 )
				continue;

			if( item.ObjectOwner == parent.ObjectOwner )
				continue;

			if( item.ObjectType == PixelObjectType.collectible )
				continue;

			if( parent.ObjectType == PixelObjectType.building && item.ObjectType != PixelObjectType.minion )
				continue;

			//is the projectile in hit range of the target
			if( Mathf.Abs( item.Model.transform.position.x - transform.position.x ) > 0.2f )
				continue;

			Hit( item );
			
			return;
		}
	}

	void Hit( PixelInteractable target ) {

        int dealtModifier = 0;

		// For building shooters, the modifier is the target's towerhit count before the increment:
		// 0 on the first tower hit, 1 on the second.
		if (parent.ObjectType == PixelObjectType.building)
        {
			dealtModifier = (target as PixelMinion).towerhit;
            (target as PixelMinion).towerhit++;
        }

		parent.dealtDamageModifier = dealtModifier;
		parent.DoDamage(target);
		// Stopping movement keeps Update from moving or hitting again while the projectile fades
		// out.
		canMove = false;
		DestroyProjectile ();
	}

	void DestroyProjectile () {
		// With a ParticleSystem on the root, emission stops and AutoDestroy uses its own delay;
		// otherwise the object goes after 0.5 s. Child particle systems also stop emitting.
		if(gameObject.GetComponent<ParticleSystem>() != null)
		{
			gameObject.GetComponent<ParticleSystem>().enableEmission = false;
			gameObject.AddComponent<AutoDestroy>();
		}
		else
		{
			AutoDestroy ad = gameObject.AddComponent<AutoDestroy>();
			ad.destroyTime = 0.5f;
		}
		ParticleSystem[] components = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		if(hitEffectPrefab != null)
		{
			GameObject go = Instantiate(hitEffectPrefab);
			go.transform.position = transform.position;
		}
		
		foreach (var item in components)
		{
			item.enableEmission = false;
		}
	}
}
