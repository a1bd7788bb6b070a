/*
 * Fills a detail panel for a minion or spell. Other scripts reach the one component through the
 * static Instance, which is set in Start, and pass a SheetData whose strings are written into the
 * panel's UI Text children.
 */
using UnityEngine;

public class CharacterSheet : MonoBehaviour {

    public GameObject image;
    public GameObject minionname;
    public GameObject description;
    public GameObject hp;
    public GameObject atkSpeed;
    public GameObject damage;
    public GameObject type;
    public GameObject traits;

    private static CharacterSheet instance;

    /// <summary>
    /// Instance stays null until Start has run on the scene's CharacterSheet, so calls made before
    /// that reach a null reference.
    /// </summary>
    public static CharacterSheet Instance {
        get {
            return instance;
        }
    }

	// Use this for initialization
	void Start () {

        instance = this;

	}

    public void SetData(SheetData data, bool isSpell = false) {
        // Spells fill only the image, name and description, so the stat fields keep whatever text
        // an earlier minion left there.
        if (isSpell) {
            image.GetComponent<UnityEngine.UI.Image>().sprite = data.Image;
            minionname.GetComponent<UnityEngine.UI.Text>().text = data.Name;
            description.GetComponent<UnityEngine.UI.Text>().text = data.Description;
        }
        else {
            image.GetComponent<UnityEngine.UI.Image>().sprite = data.Image;
            minionname.GetComponent<UnityEngine.UI.Text>().text = data.Name;
            description.GetComponent<UnityEngine.UI.Text>().text = data.Description;
            hp.GetComponent<UnityEngine.UI.Text>().text = "hp: " + data.HP;
            atkSpeed.GetComponent<UnityEngine.UI.Text>().text = "attack speed: " + data.AtkSpeed;
            damage.GetComponent<UnityEngine.UI.Text>().text = "damage: " + data.Damage;
            traits.GetComponent<UnityEngine.UI.Text>().text = data.Traits;
        }        
    }
}
