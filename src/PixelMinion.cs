/*
 * Builds a fighting lane unit from a PixelMinionData record and decides what it does next. The
 * constructor copies stats from the data. Init then creates the view, parses subtypes and builds
 * traits, in that order, because traits are attached to the container object that CreateView
 * makes. FindInteractable is the decision step: it keeps attacking a living target, otherwise
 * scans the lane for something to collect or fight, and falls back to moving. Leaving the field
 * adds a score point and dying plays the death animation; both end in Destroy.
 */
using UnityEngine;
using System.Collections.Generic;



public class PixelMinion : PixelInteractable
{
    private PixelMinionData data;
    private GameObject go;
    private PixelMinionView view;
    private Sprite icon;
    public int towerhit;
    private InteractableState state = InteractableState.idle;

    /// <summary>
    /// The prefab comes from PreloadedGameObjects keyed by the data id, and the traits list is
    /// replaced with an empty one before AddTraits fills it.
    /// </summary>
    public PixelMinion(PixelMinionData MinionData, int lane,Owner o):base(lane)
    {
        this.name = MinionData.name;
        this.objectType = PixelObjectType.minion;
        this.id = MinionData.id;
        data = MinionData;
        this.damage = this.data.damage;

        this.maxHP = this.actualHP = this.data.HP;
        this.prefab = Common.gameManager.PreloadedGameObjects[this.id];
        this.lane = lane;

        this.projectile = data.projectile;

        traits = new List<PixelTrait>();

        this.damageEffect = data.hitEffect;

        attackSpeed = data.attackSpeed;
        description = data.minionDescription;
        icon = data.icon;
        deathEffect = data.deathEffect;
        Init(o);
    }
    /// <summary>
    /// A static field, so it is loaded once from Resources and shared by every minion's LeaveField.
    /// </summary>
    static GameObject leaveFieldEffPrefab = Resources.Load<GameObject>("Graphics/Effects/LeaveField");

    /// <summary>
    /// The base speed of 2 is scaled by speedModifier; e.g. a modifier of 0.5 gives 1.
    /// </summary>
    public float Speed
    {
        get
        {
            return speed * speedModifier;
        }
    }

    public GameObject AttackEffect
    {
        get
        {
            return data.attackEffect;
        }
    }

    public Sprite Icon {
        get {
            return icon;
        }
    }

    public PixelInteractable Target
    {
        get
        {
            return target;
        }
    }

    public string MinionName
    {
        get
        {
            return data.name;
        }
        private set
        {
            data.name = value;
        }
    }

    public GameObject GO{
        get {
            return view.gameObject;
        }
    }

    public InteractableState State
    {
        get
        {
            return state;
        }
        // Every assignment calls view.DoAnim, even when the value is unchanged, so view must exist
        // before the first set.
        private set
        {
            state = value;
            view.DoAnim();
        }
    }

    float speed = 2f;
    public float speedModifier = 1f;

    /// <summary>
    /// Both checks look for trait components on the container object go, not on the model.
    /// </summary>
    public bool IsLeaveCorpse
    {
        get
        {
            return go.GetComponent<PixelTraitNoCorpse>() == null;
        }
    }

    public bool IsFlying
    {
        get
        {
            return go.GetComponent<PixelTraitFlying>() != null;
        }
    }

    public string TraitsString
    {
        get
        {
            return string.Join(",",data.traits.ToArray());
        }
    }

    public int Tier
    {
        get
        {
            return data.tier;
        }
    }
    void Init(Owner o)
    {
        owner = o;
        CreateView();
        AddSubTypes();
        AddTraits();
    }

    /// <summary>
    /// Names that don't parse as SubType are logged and skipped, and the remaining names are still
    /// added.
    /// </summary>
    void AddSubTypes()
    {
        foreach(string s in data.subTypes)
        {
            try
            {
                objectSubTypes.Add((SubType)System.Enum.Parse(typeof(SubType), s));
            }
            catch (System.Exception e) { Debug.LogError(s + " is not a valid subtype!(" + e + ")"); }
        }
    }

    /// <summary>
    /// Digger traits pay out once, when the minion is built: golddigger gives the player's summary
    /// 1 gold or the enemy 1 coin, and manadigger gives the player 2 mana but the enemy only 1. A
    /// flying trait also adds the flying subtype.
    /// </summary>
    void AddTraits()
    {
        foreach(string s in data.traits)
        {
            traits.Add(PixelTrait.CreateTrait(s, go));

            if (s == "flying")
            {
                objectSubTypes.Add(SubType.flying);
            }

            if (s == "golddigger")
            {
                if (ObjectOwner == Owner.player)
                {
                    TurnManager.Instance.summaryData.collectedGold += 1;
                }
                else
                {
                    Common.enemy.Coin += 1;
                }
            }

            if(s == "manadigger")
            {
                if (ObjectOwner == Owner.player)
                {
                    TurnManager.Instance.summaryData.collectedMana += 2;
                }
                else
                {
                    Common.enemy.Mana += 1;
                }
            }
        }
    }

    /// <summary>
    /// range becomes data.range + 1, so a data range of 0 still reaches one tile. view is assigned
    /// before State is set because the State setter calls view.DoAnim.
    /// </summary>
    protected override void CreateView()
    {
        go = new GameObject();
        go.name = this.name;

        damage = data.damage;
        range = data.range + 1;

        model = MonoBehaviour.Instantiate(prefab);
        model.transform.parent = go.transform;

        view = go.AddComponent<PixelMinionView>();

        model.name = "model";

        view.Init(this);
        this.State = InteractableState.move;
    }

    /// <summary>
    /// Clamps at maxHP; e.g. 25 HP healed by 10 with a maximum of 30 ends at 30.
    /// </summary>
    public void Heal(int amount)
    {
        if (actualHP + amount >= maxHP)
        {
            actualHP = maxHP;
        }
        else
        {
            actualHP += amount;
        }
        UpdateHPBar();
    }

    /// <summary>
    /// Moves the container between the manager's player and enemy minion lists and re-aims the
    /// view. Returns early when the owner is unchanged or when the view has not been created yet.
    /// </summary>
    public override void SetOwner(Owner o)
    {
        if (o == this.ObjectOwner)
        {
            return;
        }
        if (view == null)
        {
            Debug.LogError("Owner set before view");
            return;
        }

        if (o == Owner.player)
        {
            Common.gameManager.playerMinions.Add(go);
            Common.gameManager.enemyMinions.Remove(go);
        }
        else if (o == Owner.enemy)
        {
            Common.gameManager.enemyMinions.Add(go);
            Common.gameManager.playerMinions.Remove(go);
        }

        // Logged before owner is assigned, so the "from" part shows the previous owner.
        Debug.Log(this.MinionName + " changed owner to " + o.ToString() + " from: " + ObjectOwner.ToString());
        owner = o;
        view.SetDirection();

    }

    /// <summary>
    /// Acts only when the view's lastAttack cooldown is at or below zero, then restarts the
    /// cooldown from attackSpeed. A target that now has the same owner, such as after SetOwner, is
    /// dropped instead of attacked.
    /// </summary>
    void Attack()
    {          
        if (view.lastAttack <= 0)
        {
            if (target.ObjectOwner == this.ObjectOwner)
            {
                target = null;
                return;
            }
            view.Attack();

            if(model.GetComponent<MinionSounds>() != null)
            model.GetComponent<MinionSounds>().PlayAttackSound();

            view.lastAttack = attackSpeed;
        }
    }

    protected override void TriggerTraits(TraitType traitType)
    {
        foreach (PixelTrait t in traits)
        {
            if (t.traitType == traitType)
            {
                t.Trigger();
            }
        }
    }

    public void FindInteractable()
    {
        if (Common.gameEnded)
        {
            State = InteractableState.idle;
            return;
        }
        // While stunned or dead the minion returns early and keeps its current state.
        if (view.stunDelay > 0 || isDead)
        {
            return;
        }


        // A live target held in attack state is attacked again without rescanning the lane.
        if (target != null && !target.IsDead && state == InteractableState.attack)
        {
            Attack();
            return;
        }


        // The first match in list order wins. Collecting returns without changing state. Enemy
        // minions and buildings in range become the target. Flying minions ignore obstacles, and
        // other minions target an obstacle only if it is in range, has a different owner and has a
        // MaxHP of zero or more.
        for (int i = 0; i < Common.gameManager.interactableInGame[lane].Count; i++)
        {
            PixelInteractable po = Common.gameManager.interactableInGame[lane][i];
            if(po.Lane != Lane)
            {
                continue;
            }
            if (po.IsDead)
            {
                continue;
            }
            switch (po.ObjectType)
            {
                case PixelObjectType.collectible:
                    if (InCollectRange(po.Model.transform.position))
                    {
                        (po as PixelCollectible).Collect(ObjectOwner);
                        return;
                    }
                    break;
                case PixelObjectType.minion:
                case PixelObjectType.building:
                    if (InAttackRange(po.Model.transform.position) && po.ObjectOwner != ObjectOwner)
                    {
                        target = po;
                        State = InteractableState.attack;
                        return;
                    }
                    break;
                case PixelObjectType.obstacle:
                    if (IsFlying)
                        break;

                    if (InAttackRange(po.Model.transform.position) && po.ObjectOwner != ObjectOwner && po.MaxHP >=0)
                    {
                        target = po;
                        this.State = InteractableState.attack;
                        return;
                    }
                    break;
                default:
                    break;
            }
        }

        // Reached only when nothing in the lane was collected or targeted.
        State = InteractableState.move;
        view.Move();
    }

    /// <summary>
    /// Only the x distance is compared, and dividing by 0.5 halves the limit; e.g. with a tile
    /// distance of 2, anything within 1 unit in x can be collected.
    /// </summary>
    protected bool InCollectRange(Vector3 other)
    {
        float distance = Mathf.Abs(other.x - go.transform.position.x);
        return distance / 0.5f <= PixelTerrain.TileDistanece;
    }

    /// <summary>
    /// The death animation plays only when HP has run out, so LeaveField removes the minion without
    /// it. Child renderers and the HP bar are hidden at once, go is destroyed after 3 seconds, and
    /// base.Destroy fires death traits and unregisters the minion from its lane.
    /// </summary>
    public override void Destroy()
    {
        if(ObjectOwner == Owner.player)
        {
            Common.gameManager.playerMinions.Remove(go);
        }
        else
        {
            Common.gameManager.enemyMinions.Remove(go);
        }

        Common.gameManager.CheckLaneWin(this);

        if (actualHP <= 0)
        {
            view.Death();
        }

        foreach (Transform child in go.transform)
        {
            if(child.GetComponent<MeshRenderer>() != null)
            {
                child.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        foreach(Transform child in view.HPBar.transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().enabled = false;
            }
        }


        UnityEngine.Object.Destroy(go, 3f);

        base.Destroy();
    }

    public override void UpdateHPBar()
    {
        if (view == null)
        {
            return;
        }
        // FindChild searches direct children for hp_actual. The bar's width is 3 at full health;
        // e.g. 15 of 30 HP gives 1.5.
        Transform hpBarActualTrans = view.HPBar.transform.FindChild("hp_actual");
        hpBarActualTrans.localScale = new Vector3(3f * ((float)ActualHP / maxHP), hpBarActualTrans.localScale.y, hpBarActualTrans.localScale.z);
    }

    /// <summary>
    /// Player minions turn the effect 180 degrees. The owner of the leaving minion gains one score
    /// point before it is destroyed.
    /// </summary>
    public void LeaveField()
    {
        GameObject leaveFieldEff = GameObject.Instantiate(leaveFieldEffPrefab, go.transform.position, Quaternion.identity);
        leaveFieldEff.transform.position = new Vector3(leaveFieldEff.transform.position.x, leaveFieldEff.transform.position.y, leaveFieldEff.transform.position.z - 3);
        if (ObjectOwner == Owner.player)
        {
            leaveFieldEff.transform.eulerAngles = new Vector3(0, 180, 0);
            Common.player.Score++;
        }
        else
        {
            Common.enemy.Score++;
        }

        Destroy();
    }
}
