/*
 * A draggable action-bar button that stands for either a creature or a spell, chosen by `type` and
 * an action ID. Assigning `AssociatedActionID` reads that action's data from the minion or spell
 * data manager. It then fills the sprites, cost text and character-sheet data, and places the
 * button in one of two columns by `id`. A drag runs through the mouse callbacks and `Update`,
 * which pick a target by raycast; on release the button pays coin or mana, adds a minion or casts
 * a spell, and snaps back. Creatures are playable only while `TurnManager` is paused and spells
 * only while it runs, and a creature whose tier is ahead of the next turn stays locked until a
 * turn-end event unlocks it.
 */
using UnityEngine;
using SimpleJSON;

public class PixelAction : MonoBehaviour
{


    /// <summary>
    /// Slot index in the bar, read by `FillData` for layout; slot 0 also pushes its data to the
    /// character sheet when filled.
    /// </summary>
    public int id;

    private int actionID;

    public int AssociatedActionID
    {
        // Assigning runs `FillData` at once, so `type` and `id` must be set before this setter is
        // used.
        set
        {
            actionID = value;
            FillData();
        }
        get { return actionID; }
    }

    private Vector3 screenSpace;
    private GameObject target;

    /// <summary>
    /// Home position saved in `OnMouseDown` and restored by `ReturnToActionBar`.
    /// </summary>
    private Vector3 originalPos;

    /// <summary>
    /// Price in coin for creatures and in mana for spells, checked against the player in
    /// `OnMouseUp`.
    /// </summary>
    private int playCost;

    /// <summary>
    /// Set by `OnMouseDrag` and cleared on release or at a spell's turn end; only while true does
    /// `Update` choose a target.
    /// </summary>
    private bool isDragging;

    /// <summary>
    /// Overlay child made only for a creature whose tier is not yet reachable; it is destroyed when
    /// the creature unlocks.
    /// </summary>
    private GameObject Lock;
    private static Sprite LockImage;

    private static GameObject unlockEffPrefab;

    public ActionType type;
    /// <summary>
    /// Creature unlock turn compared with `TurnCount + 1`; spells never set it, so it stays 0 and
    /// their tier checks pass for any non-negative turn count.
    /// </summary>
    private int tier;

    public static GameObject NameGO;
    public static GameObject ImageGO;
    public static GameObject SelectEffect;

    /// <summary>
    /// Distance between button slots, scaled together with the button in `Awake`.
    /// </summary>
    float buttonSpace = 2.0f;

    #region Debug

    string debugName;

    private SheetData sData;

    #endregion Debug

    #region Unity Standard

    private void Awake()
    {
        // Static, so the first button to wake loads these assets and all later buttons reuse them.
        if (LockImage == null)
        {
            LockImage = Resources.Load<Sprite>("UI/Lock");
        }
        if (unlockEffPrefab == null)
        {
            unlockEffPrefab = Resources.Load<GameObject>("Graphics/Effects/ActionUnlock");
        }
        // Shrinks the button to 45% and scales the spacing to match, so 2.0 becomes 0.9.
        float mult = 0.45f;
        transform.localScale *= mult;
        buttonSpace *= mult;
    }

    private void TurnEndEventCreature()
    {
        // Example: a tier-3 creature unlocks when a turn end sees `TurnCount` 2, since 2 + 1 >= 3.
        // The handler unsubscribes itself, so the effect plays only once.
        if (TurnManager.Instance.TurnCount + 1 >= tier)
        {
            Instantiate(unlockEffPrefab, Lock.transform.position, Quaternion.identity);

            TurnManager.Instance.TurnEndEvent -= TurnEndEventCreature;

            GameObject.Destroy(Lock);
        }
    }

    /// <summary>
    /// Called at each turn end for spell buttons. It drops any drag in progress with no target, so
    /// nothing is cast, and it re-enables the camera that `OnMouseDown` turned off.
    /// </summary>
    private void TurnEndEventSpell()
    {
        //Deselect if not paused anymore
        if (isDragging)
        {
            isDragging = false;
            target = null;
            ReturnToActionBar();
        }

        CameraMove.canMove = true;
    }

    void Update()
    {
        // Need to drag the action and not the button
        if (isDragging)
        {
            RaycastHit hit;
            // Bit mask for the "Drop" layer, so the ray hits only drop colliders.
            int clickable_mask = 1 << LayerMask.NameToLayer("Drop");

            // The ray starts at the button itself along +Z, so the target is whatever lies under
            // the dragged button.
            if (Physics.Raycast(this.transform.position, Vector3.forward, out hit, Mathf.Infinity, clickable_mask))
            {
                // Creatures take the hit object under a "grid" parent, while spells take the
                // parent tagged "terrain". A hit matching neither rule keeps the previous target.
                if (hit.transform.parent.tag == "grid" && type == ActionType.creature)
                {
                    target = hit.transform.gameObject;
                }

                if (hit.transform.parent.tag == "terrain" && type == ActionType.spell)
                {
                    target = hit.transform.parent.gameObject;
                }
            }
            else
            {
                target = null;
            }
        }
    }

    #endregion

    private void FillData()
    {
        TextMesh costText = transform.Find("Text").gameObject.GetComponent<TextMesh>();
        if (type == ActionType.creature)
        {

            // Creature data comes from the minion manager; the cost, image path, tier and sheet
            // fields are all read from this one node.
            JSONNode node = MinionIOManager.Instance.GetDataByID(actionID);
            GetComponent<SpriteRenderer>().sprite = Common.gameManager.minionScroll;
            

            playCost = node["playCost"].AsInt;
            costText.text = playCost.ToString();
            transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/UnitPic/" + node["buttonImage"]);

            #region Creating Character Sheet Data

            tier = node["tier"].AsInt;

            sData = new SheetData();
            sData.Image = transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite;
            sData.Name = debugName = node["name"];
            sData.AtkSpeed = node["attackSpeed"];
            sData.Damage = node["dmg"];
            sData.Description = node["description"];
            sData.HP = node["hp"];

            // Joins the traits with commas: for ["a","b"], i=0 gives "a" and i=1 gives "a,b". With
            // no traits, `Traits` is left unset.
            for (int i = 0; i < node["traits"].Count; i++)
            {
                sData.Traits = (i == 0 ? "" : sData.Traits + ",") + node["traits"][i].Value;
            }

            if(id == 0)
                Common.gameManager.characterSheet.SetData(sData, false);

            #endregion


            // Example: at `TurnCount` 0, a tier-2 creature gets the lock because 1 < 2, and it
            // subscribes to turn ends to unlock later.
            if (TurnManager.Instance.TurnCount + 1 < tier)
            {
                Lock = new GameObject();
                Lock.transform.parent = transform;
                Lock.transform.localPosition = Vector3.zero + Vector3.forward * -0.1f;
                Lock.transform.localScale = Vector3.one;
                Lock.AddComponent<SpriteRenderer>().sprite = LockImage;

                TurnManager.Instance.TurnEndEvent += TurnEndEventCreature;
            }
        }
        else if (type == ActionType.spell)
        {
            GetComponent<SpriteRenderer>().sprite = Common.gameManager.spellScroll;
            // Sets the GameObject's name to the spell name, which the sheet data below reuses.
            name = SpellIOManager.Instance.GetDataByID(actionID)["name"];
            playCost = SpellIOManager.Instance.GetDataByID(actionID)["playCost"].AsInt;
            costText.text = playCost.ToString();
            transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/SpellPic/" + SpellIOManager.Instance.GetDataByID(actionID)["buttonImage"]);

            Sprite cristSprite = Resources.Load<Sprite>("UI/RecourcePics/ManaCrystal");
            transform.Find("Text/Icon").GetComponent<SpriteRenderer>().sprite = cristSprite;

            // Spell buttons listen to turn ends only to cancel a drag.
            TurnManager.Instance.TurnEndEvent += TurnEndEventSpell;

            #region Creating Character Sheet Data
            sData = new SheetData();
            sData.Image = transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite;
            sData.Name = debugName = name;
            sData.AtkSpeed = string.Empty;
            sData.Damage = string.Empty;
            sData.Description = SpellIOManager.Instance.GetDataByID(actionID)["description"];
            sData.HP = string.Empty;
            #endregion
        }

        // Two-column layout. With `MaxMinionCount` 5, half is 3: ids 0–2 get y 0, 0.9 and 1.8. Id
        // 3 moves x by 0.9−1.5 = −0.6 and y by 0.45, and id 4 by 1.35. The second column adds to
        // the current position, while the first sets y outright.
        int halfAmount = Mathf.CeilToInt(MinionIOManager.Instance.MaxMinionCount / 2.0f);

        if (id >= halfAmount)
        {
            float halfSpace = ((id - halfAmount) * buttonSpace) + buttonSpace / 2.0f;
            transform.localPosition += new Vector3(buttonSpace - 1.5f, halfSpace);
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, buttonSpace * id);
        }

    }


    #region MouseEvents

    void OnMouseDown()
    {
        // Camera movement stops on every press, even a rejected one; `OnMouseUp` and a spell's
        // turn end turn it back on.
        CameraMove.canMove = false;

        //Creatures only in planning phase, spells only while the turn is running
        if ((!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell)) { return; }

        // The second argument is true only for spells.
        if(type== ActionType.creature)
            CharacterSheet.Instance.SetData(sData, false);
        else
            CharacterSheet.Instance.SetData(sData, true);

        //Needt to be saved here, because the user wants to drag a new one.
        //If he puts it back on the list then it should be enough to just check if target is null
        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            // A locked creature still shows its sheet but starts no drag, because `OnMouseDrag`
            // makes the same tier check.
            Messenger.Message = "You can't play this minion this turn!";
            return;
        }

        // Saved before anything moves so `ReturnToActionBar` can restore it, and the screen depth
        // is saved so `OnMouseDrag` keeps the button at this distance.
        originalPos = transform.localPosition;
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);

        // During the drag only the action image stays visible.
        GetComponent<SpriteRenderer>().enabled = false;
        transform.Find("Text").gameObject.SetActive(false);
        transform.Find("Shadow").gameObject.SetActive(false);

        // A throwaway sound object: `AutoDestroy` is attached to it, and `DontDestroyOnLoad` keeps
        // it alive through a scene load.
        GameObject click = new GameObject("ClickSound");
        click.AddComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
        click.GetComponent<AudioSource>().Play();
        click.AddComponent<AutoDestroy>();
        GameObject.DontDestroyOnLoad(click);
    }

    void OnMouseUp()
    {
        CameraMove.canMove = true;

        // With an action ID of 0, release only re-enables the camera and plays nothing.
        if (AssociatedActionID == 0)
        {
            return;
        }

        //Creatures only in planning phase, spells only while the turn is running
        if ((!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell)) { return; }

        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            return;
        }

        // Cleared before playing so `Update` stops changing the target.
        isDragging = false;

        // Example: a cost of 3 with 2 coin fails this check. Nothing is played, but the button
        // still returns to the bar.
        if (target != null && playCost <= Common.player.Coin && type == ActionType.creature)
        {
            AddToGrid();
        }
        else if (target != null && playCost <= Common.player.Mana && type == ActionType.spell)
        {
            CastSpell();
        }
        // Cleared so a later click without a drag plays nothing.
        target = null;

        ReturnToActionBar();
    }

    #region Creatures

    private void AddToGrid()
    {
        // Targets without a `GridElement` are ignored, and coin is taken before the minion is
        // added.
        if (target.GetComponent<GridElement>() == null) { return; }

        if (!TurnManager.Instance.Paused) { return; }

        Common.player.Coin -= playCost;
        target.GetComponent<GridElement>().AddMinion(actionID, transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite);
    }

    #endregion

    private void ReturnToActionBar()
    {
        //Reset to original position
        transform.localPosition = originalPos;

        //show texts again
        GetComponent<SpriteRenderer>().enabled = true;
        transform.Find("Text").gameObject.SetActive(true);
        transform.Find("Shadow").gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the same phase and tier gates as the press. It moves the button to the cursor at the
    /// depth saved in `OnMouseDown`.
    /// </summary>
    void OnMouseDrag()
    {
        //Creatures only in planning phase, spells only while the turn is running
        if ((!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell)) { return; }

        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            return;
        }
        isDragging = true;

        Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 cursorPosInWorld = Camera.main.ScreenToWorldPoint(cursorPoint);

        transform.position = cursorPosInWorld;
    }

    #endregion

    #region Creatures

    private void SummonCreature()
    {
        int lane = target.GetComponent<Tile>().lane;

        Common.gameManager.AddMinion(lane, actionID, Owner.player);
        Common.player.Coin -= playCost;

        GameObject newButton = GameObject.Instantiate(gameObject);
        newButton.transform.position = transform.position;
        newButton.transform.localScale = transform.lossyScale;
    }

    #endregion

    #region Spells

    /// <summary>
    /// The target must carry a `Tile`; it is the terrain parent chosen in `Update`. The spell
    /// prefab path comes from the spell's "model" field.
    /// </summary>
    private bool CastSpell()
    {
        Tile targetTile = target.GetComponent<Tile>();

        JSONNode spellData = SpellIOManager.Instance.GetDataByID(actionID);
        string PrefabPath = spellData["model"];

        GameObject spellPrefab = Resources.Load("Prefabs/Spells/" + PrefabPath) as GameObject;

        GameObject spellGO = Instantiate(spellPrefab, targetTile.transform.position, Quaternion.identity);
        // Keeps x and y from the tile but forces z to -3.
        spellGO.transform.position = new Vector3(spellGO.transform.position.x, spellGO.transform.position.y, -3);

        PixelSpell pixelSpell = spellGO.AddComponent<PixelSpell>();
        // The tile is set before `Init` receives the action ID.
        pixelSpell.castedOnTile = targetTile.gameObject;
        pixelSpell.Init(actionID);

        Common.player.Mana -= playCost;

        return true;
    }

    #endregion

    #region Destroy

    private void OnDestroy()
    {
        // Removes both handlers; removing a handler that was never added leaves a C# event
        // unchanged.
        TurnManager.Instance.TurnEndEvent -= TurnEndEventCreature;
        TurnManager.Instance.TurnEndEvent -= TurnEndEventSpell;
    }

    #endregion
}
