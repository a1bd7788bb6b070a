/*
 * Holds the shared combat state for lane-based game pieces: hit points, damage, range, traits and
 * the current target. The constructor registers each piece in the game manager's list for its
 * lane, and Destroy removes it. An attack runs DoDamage on the attacker, which fires damage traits
 * and calls RecieveDamage on the target. RecieveDamage fires defense traits, applies one-hit
 * modifiers, spawns the hit effect, refreshes visuals and destroys the piece once HP is zero or
 * below. Subclasses fill in the empty virtual hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PixelInteractable : PixelObjectBase, Attackable, Attacker
{

    //Attack / Damage
    protected int damage;
    protected float attackSpeed = 1f;
    /// <summary>
    /// Counted in tiles; Range and InAttackRange multiply it by PixelTerrain.TileDistanece to get a
    /// world distance.
    /// </summary>
    protected int range = 1;

    protected int maxHP;
    protected int actualHP;
    protected bool isDead;

    protected PixelInteractable target;

    protected List<PixelTrait> traits = new List<PixelTrait>();

    protected GameObject projectile;
    protected GameObject damageEffect;
    protected GameObject deathEffect;
    protected string description = string.Empty;

    protected List<SubType> objectSubTypes = new List<SubType>();
    /// <summary>
    /// Registers in interactableInGame[l] immediately, so that collection must already hold a list
    /// for this lane.
    /// </summary>
    public PixelInteractable(int l) :base()
    {
        lane = l;
        Common.gameManager.interactableInGame[lane].Add(this);
    }

    public GameObject Projectile {
        get {
            return projectile;
        }
    }

    public List<SubType> ObjectSubTypes {
        get {
            return objectSubTypes;
        }
    }

    public bool hasProjectile
    {
        get
        {
            return projectile != null;
        }
    }

    public float Range
    {
        get
        {
            return range * PixelTerrain.TileDistanece;
        }
    }

    public bool isAOE
    {
        get
        {
            return false;
        }
    }

    public bool IsDead
    {
        get
        {
            return isDead;
        }
    }

    public int Damage
    {
        get
        {
            return damage;
        }
    }

    public int ActualHP
    {
        get
        {
            return actualHP;
        }
    }
    public int MaxHP
    {
        get
        {
            return maxHP;
        }
    }

    public bool HasDeathEffect
    {
        get
        {
            return deathEffect != null;
        }
    }

    public float AttackSpeed
    {
        get
        {
            return attackSpeed;
        }
    }

    public string Description {
        get {
            return description;
        }
    }

    public virtual void UpdateHPBar()
    {

    }

    protected virtual void TriggerTraits(TraitType traitType)
    {

    }

    public virtual void Stun()
    {

    }

    protected virtual void UpdateTexture()
    {

    }

    protected virtual void SpecialDamageRecieve(PixelInteractable attacker)
    {

    }
    /// <summary>
    /// Death traits fire while isDead is still false, and the death effect reads the model's
    /// position before the model is destroyed.
    /// </summary>
    public virtual void Destroy()
    {
        TriggerTraits(TraitType.death);
        isDead = true;

        if (deathEffect != null)
        {
            GameObject.Instantiate(deathEffect, model.transform.position, Quaternion.identity);
        }
        UnityEngine.Object.Destroy(model);
        Common.gameManager.interactableInGame[lane].Remove(this);
        TurnManager.Instance.TurnEndEvent -= TurnEnd;
    }

    /// <summary>
    /// With st left as none, any trait of the given type matches; otherwise only a PixelTraitSlayer
    /// whose subTypeToApply equals st counts.
    /// </summary>
    public bool HasTrait(TraitType traitToFind, SubType st = SubType.none)
    {
        foreach (PixelTrait t in traits)
        {
            if (t.traitType == traitToFind)
            {
                if(st == SubType.none)
                {
                    return true;
                }
                else if (t is PixelTraitSlayer && (t as PixelTraitSlayer).subTypeToApply == st)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Requires target to be set. dealtDamageModifier applies to this hit only, and a target killed
    /// by the hit is dropped so a new one can be chosen.
    /// </summary>
    public void DoDamage()
    {
        if (damage <= 0 || isDead)
        {
            return;
        }
        TriggerTraits(TraitType.damage);
        target.RecieveDamage(damage + dealtDamageModifier, this);

        dealtDamageModifier = 0;

        if (target.IsDead)
        {
            target = null;
        }
    }

    /// <summary>
    /// The guard is repeated so that a piece that cannot attack keeps its old target instead of
    /// taking t.
    /// </summary>
    public void DoDamage(PixelInteractable t)
    {
        if (damage <= 0 || isDead)
        {
            return;
        }

        target = t;
        DoDamage();
    }

    protected bool InAttackRange(Vector3 other)
    {
        return InAttackRange(other, model.transform.position, range);
    }
    /// <summary>
    /// Vector2.Distance ignores z; e.g. with r 2, pieces are in range when their x/y distance is at
    /// most two tile distances.
    /// </summary>
    public static bool InAttackRange(Vector3 other, Vector3 thisGO,int r = 1)
    {
        float distance = Vector2.Distance(other, thisGO);
        return distance <= PixelTerrain.TileDistanece * r;
    }

    /// <summary>
    /// One-hit adjustments set from outside this class: the first is subtracted from incoming
    /// damage, the second added to outgoing damage, and each is reset to zero after that hit.
    /// </summary>
    public int recivedDamageModifier;
    public int dealtDamageModifier;
    public int damageRecived;
    /// <summary>
    /// could be parameter
    /// </summary>
    int specialDamage = 0;
    public PixelInteractable attacker = null;
    public void RecieveDamage(int recivedDamage, PixelInteractable attacker, bool CanTrigger = true)
    {
        if (isDead)
        {
            return;
        }

        this.attacker = attacker;
        damageRecived = recivedDamage;

        // Defense traits and SpecialDamageRecieve run before dmg is computed, so they can change
        // this hit's values; passing CanTrigger false skips them.
        if (CanTrigger)
        {
            TriggerTraits(TraitType.defense);
            SpecialDamageRecieve(attacker);
        }

        int dmg;

        if(specialDamage != 0)
        {
            dmg = specialDamage;
        }
        else
        {
            // E.g. 7 incoming damage with a modifier of 2 removes 5 HP.
            dmg = damageRecived - recivedDamageModifier;
        }

        actualHP -= dmg;

        // In tree-of-life play, damage to a building is copied to the first same-owner building in
        // every other lane. The copies don't chain, because attacker.target still points at the
        // original building.
        if (attacker != null 
            && attacker.target == this 
            && Common.pixelQuest.playType == PlayType.treeoflife
            &&  ObjectType ==PixelObjectType.building)
        {
            
            foreach(KeyValuePair<int,List<PixelInteractable>> kvp in Common.gameManager.interactableInGame)
            {
                if (Lane == kvp.Key) continue;
                foreach (PixelInteractable p in kvp.Value)
                {
                    if (p.ObjectOwner == ObjectOwner && p.objectType == PixelObjectType.building)
                    {
                        p.RecieveDamage(dmg, attacker);
                        break;
                    }
                }
            }
        }

        if (damageEffect != null)
        {
            Debug.Log("dm effect");
           GameObject dmgEfect =  GameObject.Instantiate(damageEffect, model.transform.position, Quaternion.identity);
            dmgEfect.transform.parent = model.transform.parent;
            // The effect is moved 3 units toward negative z and turned 180 degrees for enemy
            // pieces.
            dmgEfect.transform.position = new Vector3(dmgEfect.transform.position.x,dmgEfect.transform.position.y,dmgEfect.transform.position.z-3);
            
            if (owner == Owner.enemy)
            {
                dmgEfect.transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }

        UpdateHPBar();
        UpdateTexture();

        if (NeedToDestroy())
        {
            Destroy();
        }

        // The reset comes after a possible Destroy, so the next hit starts with no leftover
        // modifier.
        recivedDamageModifier = 0;
        damageRecived = 0;
    }

    protected bool NeedToDestroy()
    {
        if (actualHP <= 0)
        {
            return true;
        }
        return false;
    }

    protected virtual void TurnEnd()
    {
        Destroy();
    }
}
