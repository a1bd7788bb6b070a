/*
 * Runs the faction picking screen. It pages through the player's unlocked factions three at a time
 * onto the buttons and keeps a static three-entry list of chosen faction ids, where -1 marks an
 * empty slot. FactionButton writes into the list through AddToSelectedFaction, which flags the
 * next Update to refresh the buttons. Once no slot is empty, Update shows the start button and
 * hands the list to the player's ChosenFaction.
 */
using UnityEngine;
using System.Linq; 
using System.Collections.Generic;
using SimpleJSON;
public class FactionSelection : MonoBehaviour {
    public GameObject[] factionButtons;
    public GameObject startButton;
    public GameObject selectedDescription;
    int page = 0;




static List<int> selectedFaction = null;
    /// <summary>
    /// Counts filled slots and ignores the -1 entries, so ids 4, -1, 7 give 2.
    /// </summary>
    public static int SelectedFactionCount
    {
        get
        {
            int selected = 0;
            foreach (int i in selectedFaction)
            {
                if (i >= 0)
                    selected++;
            }

            return selected;
        }
    }
    

    public int Page {
        get {
            return page;
        }
        set {
            // The last page is ceil(unlocked / 3) - 1, so with seven factions pages 0 to 2 exist
            // and larger values are ignored. A negative value is clamped to 0 without refreshing
            // the buttons.
            if (value > Mathf.CeilToInt(Common.player.UnlockedFaction.Count/3f)-1 )
                return;

            page = value;
            
            if (page < 0) {
                page = 0;
            }
            else {
                UpdateFactionButtons(); 
            }
        }
    }

    static bool checkIsOK;

    void Awake() {
        checkIsOK = false;
        selectedFaction = new List<int>();
        Common.factionSelect = this;
        UpdateFactionButtons();
        page = 0;
        selectedFaction.Clear();
        selectedFaction.Add(-1);
        selectedFaction.Add(-1);
        selectedFaction.Add(-1);

    }

    void Start() {
    }

    void Update() {
        if (checkIsOK)
        {
            UpdateFactionButtons();
            foreach (int i in selectedFaction)
            {
                if (i == -1)
                {
                    checkIsOK = false;
                    startButton.SetActive(false);
                    return;
                }
            }

            startButton.SetActive(true);
            checkIsOK = false;
            Common.player.ChosenFaction = selectedFaction;

        }
    }

    void UpdateFactionButtons() {
        for (int i = 0; i < factionButtons.Length; i++) {
            // Button i shows unlocked faction i + page*3. The loop returns at the first button
            // with no faction left, and later buttons keep what they showed before.
            if (i > Common.player.UnlockedFaction.Count - 1 || i + page * 3 > Common.player.UnlockedFaction.Count - 1) return;
            JSONNode factionData = FactionIOManager.Instance.GetDataByID(Common.player.UnlockedFaction[i + page*3]);

            
            
          
            
            Transform image = factionButtons[i].transform;
            SpriteRenderer button = image.Find("Image").GetComponent<SpriteRenderer>();
            Sprite spr = Resources.Load<Sprite>((string)factionData["image"]);
            button.sprite = spr;

            //used for picking button
            factionButtons[i].GetComponent<FactionButton>().associatedFaction = factionData["id"].AsInt;


            if (selectedFaction.Contains(factionButtons[i].GetComponent<FactionButton>().associatedFaction))
                factionButtons[i].GetComponent<FactionButton>().inSlot = true;
            else
                factionButtons[i].GetComponent<FactionButton>().inSlot = false;
        }

    }

    

    public static void AddToSelectedFaction(int slot, int id)
    {
        // Slots are numbered from 1, so slot 1 writes index 0.
        selectedFaction[slot - 1] = id;
        checkIsOK = true;
    }
}
