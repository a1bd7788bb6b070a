/*
 * A gold or mana pickup placed on a tile. The constructor picks a type, loads its prefab, name and
 * pickup effect from terrain data, and spawns an animated model. Collect credits the collector's
 * side, plays the effect and destroys the object.
 */
using UnityEngine;
using System;

public class PixelCollectible : PixelInteractable
{
    int collectValue = 10;
    PixelCollectibleType pct;
    Vector3 position;

    GameObject pickUpEff;

    GameObject parentTile;
    public PixelCollectible(GameObject tile, PixelCollectibleType type = PixelCollectibleType.random)
        : base(tile.GetComponent<Tile>().lane)
    {
        objectType = PixelObjectType.collectible;
        parentTile = tile;
        lane = parentTile.GetComponent<Tile>().lane;
        if (type == PixelCollectibleType.random)
        {
            // Unity's integer Range excludes its maximum, so the last declared type is never
            // chosen.
            pct = (PixelCollectibleType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(PixelCollectibleType)).Length - 1);
        }
        else
        {
            pct = type;
        }
        damage = 0;
        // The pickup sits one unit along negative Z from the tile's position.
        position = tile.transform.position - Vector3.forward;
        maxHP = actualHP = 10;

        // Only mana and gold load a prefab; any other type leaves it null, and CreateView then
        // logs "Missing Prefab" and creates no model.
        if (pct == PixelCollectibleType.mana)
        {
            SimpleJSON.JSONNode data = TerrainObjectIOManager.Instance.GetDataByID(3);
            prefab = Resources.Load<GameObject>(("Prefabs/Objects/" + (string)data["prefab"]));
            this.name = (string)data["name"];
            pickUpEff = Resources.Load("Prefabs/Objects/ManaCrystal_Prefab_PickupEffect") as GameObject;
        }
        else if (pct == PixelCollectibleType.gold)
        {
            SimpleJSON.JSONNode data = TerrainObjectIOManager.Instance.GetDataByID(4);
            prefab = Resources.Load<GameObject>(("Prefabs/Objects/" + (string)data["prefab"]));
            this.name = (string)data["name"];
            pickUpEff = Resources.Load("Prefabs/Objects/Gold_Prefab_PickupEffect") as GameObject;
        }
        Init();
    }

    private void Init()
    {
        CreateView();
    }

    public void Collect(Owner o)
    {
        // The player's pickups are added to the turn summary, while the enemy's go straight into
        // its Coin or Mana.
        if (o == Owner.player && pct == PixelCollectibleType.gold)
        {
            TurnManager.Instance.summaryData.collectedGold += collectValue;
        }
        else if (o == Owner.player && pct == PixelCollectibleType.mana)
        {
            TurnManager.Instance.summaryData.collectedMana += collectValue;
        }
        else if (o == Owner.enemy && pct == PixelCollectibleType.gold)
        {
            Common.enemy.Coin += collectValue;
        }
        else if (o == Owner.enemy && pct == PixelCollectibleType.mana)
        {
            Common.enemy.Mana += collectValue;
        }

        // The effect is placed before Destroy runs, because it reads the model's position;
        // AutoDestroy takes care of removing it.
        GameObject pickUpEffObject = GameObject.Instantiate(pickUpEff);
        pickUpEffObject.transform.position = model.transform.position;
        pickUpEffObject.AddComponent<AutoDestroy>();

        Destroy();
    }

    protected override void CreateView()
    {
        if (prefab == null)
        {
            Debug.Log("Missing Prefab");
            return;
        }

        model = GameObject.Instantiate(prefab);
        model.name = name;
        model.transform.position = position;
        model.transform.localScale = Vector3.one;
        model.transform.parent = parentTile.transform;
        
        // The prefab needs a child named "Object" with an Animation; "Appear" plays first, then
        // "Base" only if that clip exists.
        Animation anim = model.transform.Find("Object").gameObject.GetComponent<Animation>();
        anim.PlayQueued("Appear");

        if (anim["Base"] != null) { anim.PlayQueued("Base"); }
        anim.wrapMode = WrapMode.Once;
    }
}
