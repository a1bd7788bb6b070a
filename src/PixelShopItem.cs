/*
 * One faction slot in the shop grid. Init stores the faction's data, shows its image and name, and
 * marks it as purchased if it is already unlocked. It then caches three minion sprites and one
 * spell sprite, which PixelShop.StartOpen copies into the scroll view. Clicking the slot hands it
 * to PixelShop.OpenScroll.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class PixelShopItem : MonoBehaviour {

    public GameObject imageGO;
    public GameObject factionNameGO;

    private int id;
    /// <summary>
    /// Read by StartOpen for the scroll title and used here to look up the faction's spell.
    /// </summary>
    public string factionName;
    public string desctiption;
    public bool purchased = false;

    public Dictionary<string, Sprite> minionImages = new Dictionary<string, Sprite>();
    public KeyValuePair<string, Sprite> spellImage = new KeyValuePair<string,Sprite>();


    public int ID
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Must run after PixelShop.Instance is set, because CheckState reads the sold effect from it.
    /// </summary>
    public void Init(int id, string name, string desc, string image)
    {
        factionName = name;
        this.id = id;
        desctiption = desc;
        imageGO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(image);
        factionNameGO.GetComponent<TextMesh>().text = factionName;
        CheckState();
        GetMinionsData();
    }

    private void GetMinionsData()
    {
        // Needs at least three minion IDs for this faction. Dictionary.Add throws if two of them
        // share a name.
        List<int> minionsID = MinionIOManager.Instance.GetMinionsByFaction(id);
        // Each sprite comes from "Graphics/UnitPic/" plus the minion's buttonImage, and is keyed
        // by the minion's name.
        minionImages.Add(MinionIOManager.Instance.GetDataByID(minionsID[0])["name"], Resources.Load<Sprite>("Graphics/UnitPic/" + MinionIOManager.Instance.GetDataByID(minionsID[0])["buttonImage"]));
        minionImages.Add(MinionIOManager.Instance.GetDataByID(minionsID[1])["name"], Resources.Load<Sprite>("Graphics/UnitPic/" + MinionIOManager.Instance.GetDataByID(minionsID[1])["buttonImage"]));
        minionImages.Add(MinionIOManager.Instance.GetDataByID(minionsID[2])["name"], Resources.Load<Sprite>("Graphics/UnitPic/" + MinionIOManager.Instance.GetDataByID(minionsID[2])["buttonImage"]));
        int spellID = SpellIOManager.Instance.GetSpellByFactionName(factionName);
        spellImage = new KeyValuePair<string, Sprite>(SpellIOManager.Instance.GetDataByID(spellID)["name"], Resources.Load<Sprite>("Graphics/SpellPic/" + SpellIOManager.Instance.GetDataByID(spellID)["buttonImage"]));
    }

    void OnMouseDown()
    {
        PixelShop.Instance.OpenScroll(this);
    }

    public void CheckState()
    {
        // An unlocked faction gets a sold-effect child placed 0.1 units in front of the slot.
        if (Common.player.UnlockedFaction.Contains(id))
        {
            purchased = true;
            GameObject e = Instantiate(PixelShop.Instance.soldEffect);
            e.transform.parent = transform;
            e.transform.localPosition = new Vector3(0, 0, -.1f);
        }
    }
}
