/*
 * Lets the player drag a faction icon onto one of the selection slots. Pressing the mouse shows
 * the faction's description and hides the icon. While the icon is dragged it follows the cursor,
 * and Update raycasts for a slot behind it. On release the icon snaps back home; if a slot was
 * found, the slot gets the icon's sprite, FactionSelection records the choice and an effect is
 * spawned. inSlot is set here and by FactionSelection, and it blocks any further drag of that
 * button.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class FactionButton : MonoBehaviour {

    bool isDragging = false;
    GameObject targetSlot;
    /// <summary>
    /// Shared by every button and loaded by whichever Awake runs first.
    /// </summary>
    static GameObject effect = null;

    public int associatedFaction = -1;
    

    Vector3 originalPos;
    Vector3 screenSpace;
    public bool inSlot = false;

    void Awake(){
        if (effect == null) {
            effect = Resources.Load<GameObject>("Graphics/Effects/FactionSelectionEffect");
        }
    }

    void Start() {
        originalPos = this.transform.position;
    }
    void Update () {
	if (isDragging) {
            

            RaycastHit hit;
            // Casts along +z from the icon against colliders on the Drop layer only, so targetSlot
            // is the slot behind the dragged icon, or null.
            int mask = 1 << LayerMask.NameToLayer("Drop");
            if( Physics.Raycast( transform.position, Vector3.forward, out hit, float.PositiveInfinity, mask ) )
            {
                targetSlot = hit.transform.gameObject;
            }
            else
            {
                targetSlot = null;

            }
        }
	}

    //picking up object
    void OnMouseDown() {
        // With fewer than three unlocked factions a press does nothing: no description, no hidden
        // renderer and no sound.
        if (Common.player.UnlockedFaction.Count >= 3) {
            string desc = (string)FactionIOManager.Instance.GetDataByID(associatedFaction)["description"];
            GameObject.Find("Canvas/DescBG/Text").GetComponent<Text>().text = desc;
        } else
            return;


        if (inSlot)
            return;
        // distance to screen
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);

        //disable to see what is behind
        GetComponent<Renderer>().enabled = false;

        GameObject s = new GameObject("ClickSound");
        s.AddComponent<AudioSource>();
        s.AddComponent<AutoDestroy>();
        s.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
        s.GetComponent<AudioSource>().Play();
        DontDestroyOnLoad(s);
    }

    //dragging selected object
    void OnMouseDrag() { 
        if (inSlot)
            return;

        isDragging = true;

        // mouse position
        Vector3 mouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        // screen space to world coordinate
        Vector3 targetPos = Camera.main.ScreenToWorldPoint(mouseScreenSpace);
        transform.position = targetPos;
    }

    //drop
    void OnMouseUp() {
        if (inSlot)
            return;

        isDragging = false;
        transform.position = originalPos;
        GetComponent<Renderer>().enabled = true; //enable minion image

        if (targetSlot != null)
        {
            PutInSlot();
        }
        if (FactionSelection.SelectedFactionCount < 1)
        {
            GameObject.Find("Canvas/DescBG/Text").GetComponent<Text>().text = "Drag three factions in the slots above to play with them";
        }
    }



    void PutInSlot() {
        inSlot = true;
        targetSlot.transform.Find("Image").GetComponent<SpriteRenderer>().sprite = transform.Find("Image").GetComponent<SpriteRenderer>().sprite;

        // The slot number is the last character of the slot object's name, and
        // AddToSelectedFaction subtracts one, so a slot named Slot2 records into index 1.
        FactionSelection.AddToSelectedFaction(int.Parse(targetSlot.name[targetSlot.name.Length - 1].
                               ToString()), associatedFaction);

        // The effect is parented to the slot and placed 3 units toward negative z in the slot's
        // local space.
        GameObject g = Instantiate(effect);
        g.transform.parent = targetSlot.transform;
        g.transform.localPosition = new Vector3(0, 0, -3);
        

        
    }
}
