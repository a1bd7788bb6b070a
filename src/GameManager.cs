/*
 * Drives a match scene. Awake builds the player's castables, one interactable list per lane and
 * the action and spell buttons, and registers the manager as Common.gameManager. Start sets the
 * opening gold and mana and preloads one hidden copy of each minion model. TurnManager spawns
 * fighters through AddMinion, which records each one in playerMinions or enemyMinions.
 * CheckLaneWin writes lane results into TurnManager.lanesWin. isWin shows the end screen and pays
 * rubies, and in endless mode it schedules the next wave.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Keyed by lane index; Awake creates an empty list for each of the gameFieldHeight lanes.
    /// </summary>
    public Dictionary<int, List<PixelInteractable>> interactableInGame;
   
    public GameObject LineShow;
    public List<GameObject> playerMinions = new List<GameObject>();
    public List<GameObject> enemyMinions = new List<GameObject>();
    public List<GameObject> deadMinions = new List<GameObject>();
    public GameObject effectHolder;
    public GameObject summonEffect;
    //UI
    private float lastSmackTalk;
    List<GameObject> activeActions = new List<GameObject>();
    public GameObject actionBar;
    public GameObject actionButtonPrefab;
    public CharacterSheet characterSheet;
    GameObject minionGenerator;
    public bool smackTalkEnabled = true;

    public Sprite minionScroll;
    public Sprite spellScroll;



    /// <summary>
    /// Any assignment, true or false, starts a 15 second countdown. Update turns smack talk back on
    /// once the countdown runs out, so switching it off lasts about 15 seconds of unpaused play.
    /// </summary>
    public bool SmackTalkEnabled {
        get {
            return smackTalkEnabled;
        }
        set {
            smackTalkEnabled = value;
            lastSmackTalk = 15;
        }
    }

    void Awake() {
        Common.player.Coin = Common.player.Coin;
        Common.player.Mana = Common.player.Mana;
        Common.enemy.Coin = Common.enemy.Coin;
        Common.enemy.Mana = Common.enemy.Mana;

        //Destroy MainMenu background music.
        Destroy(GameObject.Find("MenuMusic"));

        //generate castables from deck's and minion-spell id's
        Common.player.GenerateCastables();

        Common.gameManager = this;
        minionGenerator = GameObject.Find("MinionGenerator");   
        interactableInGame = new Dictionary<int, List<PixelInteractable>>();
        // With gameFieldHeight 4, the keys are 0 to 3.
        for (int i = 0; i < GeneralSettings.gameFieldHeight; i++) {
            interactableInGame.Add(i, new List<PixelInteractable>());        
        }


        // Fills the NumberOfActions (nine) action slots, each from the player's next minion for
        // that slot index.
        for (int i = 0; i < GeneralSettings.NumberOfActions; i++) {
            AddAction(i);
            MinionIOManager.Instance.GetDataByID(Common.player.NextMinion(i).Id);
        }


        // One spell button per spell the player owns, in list order.
        for (int i = 0; i < Common.player.Spells.Count; i++) {
            AddSpell(i);
            
        }

        // The path is Flag0 followed by the flag id, so FlagID 3 loads Graphics/Flags/Flag03.
        Sprite flag = Resources.Load<Sprite>("Graphics/Flags/Flag0" + Common.player.FlagID);
        GameObject.Find("Point/PlayerFlag").GetComponent<UnityEngine.UI.Image>().sprite = flag;
        flag = Resources.Load<Sprite>("Graphics/Flags/Flag0" + Common.enemy.FlagID);
        GameObject.Find("Point/EnemyFlag").GetComponent<UnityEngine.UI.Image>().sprite = flag;
    }

    void Start() {
        //setup game data



        Common.player.Coin = GeneralSettings._StartingGold;
        // Resets the player to 40 gold and 20 mana; the enemy's resources are not touched here.
        Common.player.Mana = GeneralSettings._StartingMana;

        GameObject minionTemp = GameObject.Find("MinionTemp");
        // The cache is keyed by minion id, and both loops skip ids already present. An id found in
        // both decks, or twice in one deck, therefore gets a single hidden instance.
        PreloadedGameObjects.Clear();
        //load minions and put them in a gameobject so they disapear from the view
        foreach (Castable c in Common.player.Minions) {
            if (PreloadedGameObjects.ContainsKey(c.Id)) {
                Debug.Log("Duplicate");
                continue;
            }
            // The prefab path comes from the minion's model field, so a model value of X loads
            // Prefabs/X.
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/" + MinionIOManager.Instance.GetDataByID(c.Id)["model"]));
            // Disabling MinionSounds stops Unity from calling that component's update callbacks on
            // the hidden copy.
            if (go.GetComponent<MinionSounds>() != null)
                go.GetComponent<MinionSounds>().enabled = false;
            go.transform.parent = minionTemp.transform;
            go.transform.localPosition = Vector3.zero;
            go.name = c.Id + "_minion";
            go.tag = "preload";
            PreloadedGameObjects.Add(c.Id, go);
        }

        foreach (Castable c in Common.enemy.Minions) {
            if (PreloadedGameObjects.ContainsKey(c.Id)) {
                Debug.Log("Duplicate");
                continue;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/" + MinionIOManager.Instance.GetDataByID(c.Id)["model"]));
            if (go.GetComponent<MinionSounds>() != null)
                go.GetComponent<MinionSounds>().enabled = false;
            go.transform.parent = minionTemp.transform;
            go.transform.localPosition = Vector3.zero;
            go.name = c.Id + "_minion";
            go.tag = "preload";
            PreloadedGameObjects.Add(c.Id, go);

        }

    }

    void Update() 
    {

        // An ended or paused game freezes the smack-talk countdown.
        if (Common.gameEnded || TurnManager.Instance.Paused) return;
        if (lastSmackTalk > 0) {
            lastSmackTalk -= Time.deltaTime;
        } else if (!smackTalkEnabled) {
            smackTalkEnabled = true;
        }
    }


    /// <summary>
    /// Filled in Start with one entry per distinct minion id; each value is a hidden instance under
    /// MinionTemp.
    /// </summary>
    public Dictionary<int, GameObject> PreloadedGameObjects = new Dictionary<int, GameObject>();


    /// <summary>
    /// Creates the minion through PixelMinion from MinionIOManager's record for the id, parents its
    /// object under MinionGenerator, plays a summon effect, adds the object to its owner's list and
    /// returns it.
    /// </summary>
    public GameObject AddMinion(int lane, int id, Owner owner) {
        PixelMinion pm = new PixelMinion(MinionIOManager.Instance.GetPMDbyID(id), lane, owner);
        pm.GO.transform.parent = minionGenerator.transform;
        GameObject eff = Instantiate(summonEffect);
        float posx;
        // The effect sits one unit along +x for the player or -x for the enemy, 3 units lower on z
        // than the minion.
        if(owner == Owner.player){                                 
            posx = pm.GO.transform.position.x + 1;
            eff.transform.position = new Vector3(posx, pm.GO.transform.position.y, pm.GO.transform.position.z - 3);
        }
        else if (owner == Owner.enemy)
        {
            posx = pm.GO.transform.position.x - 1;
            eff.transform.position = new Vector3(posx, pm.GO.transform.position.y, pm.GO.transform.position.z - 3);
        }


        //hozzavesszuk a listakhoz       
        if(owner == Owner.player){            
            playerMinions.Add(pm.GO);                
        }
        else{             
            enemyMinions.Add(pm.GO);
            // Enemy effects are turned 180 degrees about y, mirroring the player's.
            eff.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        
        return pm.GO;
    }

    

    //position megmondja, melyik slot-ra kell tenni 
    public void AddAction(int position, GameObject button=null) {
        // A replaced button is removed from activeActions and destroyed before the new button is
        // made for the same position.
        if (button != null) {
            activeActions.Remove(button);
            Destroy(button);
        }

        // The prefab and bar are looked up again on every call, which overwrites any inspector
        // values in actionButtonPrefab and actionBar.
        actionButtonPrefab = Resources.Load("Prefabs/UI/ActionButton") as GameObject;
        actionBar = GameObject.Find("ActionBar");
        GameObject nextButton = Instantiate(actionButtonPrefab, actionBar.transform.position, Quaternion.identity);
        nextButton.transform.parent = actionBar.transform;
        PixelAction pa = nextButton.GetComponent<PixelAction>();
        pa.id = position;


        Castable nextMinion = Common.player.NextMinion(position);
        nextButton.name = nextMinion.name + "_action";
        // With an id of -1, only the button's name is set; its type and AssociatedActionID keep
        // the prefab's values.
        if (nextMinion.Id != -1) {
            pa.type = nextMinion.Type;
            pa.AssociatedActionID = nextMinion.Id;
        }
        activeActions.Add(nextButton);
    }

    //position megmondja, melyik slot-ra kell tenni 
    public void AddSpell(int position, GameObject button = null, float coolDown=0) {
        
        if (button != null) {
            activeActions.Remove(button);
            Destroy(button);
        }

        actionButtonPrefab = Resources.Load("Prefabs/UI/ActionButton") as GameObject;
        // Works like AddAction but uses the SpellBar and NextSpell. After this call, actionBar
        // refers to the SpellBar.
        actionBar = GameObject.Find("SpellBar");
        GameObject nextButton = Instantiate(actionButtonPrefab, actionBar.transform.position, Quaternion.identity);
        nextButton.transform.parent = actionBar.transform;
        PixelAction pa = nextButton.GetComponent<PixelAction>();
        pa.id = position;


        Castable nextSpell = Common.player.NextSpell(position);
        nextButton.name = nextSpell.name + "_action";
        if (nextSpell.Id != -1)
        {
            pa.type = nextSpell.Type;
            pa.AssociatedActionID = nextSpell.Id;
        }


        activeActions.Add(nextButton);
    }

    /// <summary>
    /// Below WinTreshold (10), nothing happens. When the player reaches it, the method shows
    /// EndScreen and adds 25 rubies. It then either schedules NextLevel in 2 seconds in endless
    /// mode, which is the only path that returns true, or marks the quest done in campaign mode.
    /// When the enemy reaches it, the method shows EndScreenLose and adds 10 rubies. Either side
    /// reaching the threshold sets gameEnded.
    /// </summary>
    public bool isWin(Owner owner, int score)
    {
        int scoreNeeded =  GeneralSettings.WinTreshold;
        if (score >= scoreNeeded)
        {
            if (owner == Owner.player) {
                GameObject endScreenPrefab = Resources.Load<GameObject>("Prefabs/UI/EndScreen");
                Instantiate(endScreenPrefab);
                Common.enemy.SmackTalk(SmackTalkType.playerWin);
                Common.player.Ruby += GeneralSettings.WinRubyBonus;
                if (Common.pixelQuest.playType == PlayType.endless) {
                    // Each cleared wave raises the enemy's per-round gold by 5, so after three
                    // waves it is 15 above its starting value.
                    Messenger.Message = "Wave " + (Common.pixelQuest.endlessLevel + 1) + " cleared!";
                    Common.pixelQuest.endlessLevel++;
                    Common.pixelQuest.enemyCoinPerRound += 5;
                    Debug.Log("Next level! AI gold pre round:" + Common.pixelQuest.enemyCoinPerRound);
                    this.Invoke("NextLevel", 2f);
                    Common.gameEnded = true;
                    return true;
                } else if (Common.IsCampaignMode) {
                    // The key is Quest_, then the terrain type number, an underscore and the quest
                    // id; terrain 2 with quest 5 stores Quest_2_5 = 1.
                    PlayerPrefs.SetInt("Quest_" + (int)Common.pixelQuest.terrainType + "_" + Common.pixelQuest.questID, 1);
                    Debug.Log("Quest_" + Common.pixelQuest.questID + "_" + (int)Common.pixelQuest.terrainType);
                }
            }
            else {
                GameObject endScreenPrefab = Resources.Load<GameObject>("Prefabs/UI/EndScreenLose");
                Instantiate(endScreenPrefab);
                Common.enemy.SmackTalk(SmackTalkType.playerLoose);
                Common.player.Ruby += GeneralSettings.LooseRubyBonus;
            }
            Common.gameEnded = true;
            
        }
        return false;
    }
    public void NextLevel() {
        // Starts the next wave as a new game on the same quest (score 0 : 0, castables made once
        // more, a new enemy); the quest keeps its raised endlessLevel and enemyCoinPerRound.
        Common.NewGame(Common.pixelQuest);
        Application.LoadLevel("Game");
    }

    

    public void CheckLaneWin(PixelMinion pm) {
        int playerMinionCount = 0;
        int enemyMinionCount = 0;
        foreach (GameObject g in Common.gameManager.playerMinions) {
            // Skips destroyed entries, which compare equal to null in Unity, as well as minions in
            // other lanes and pm itself. The counts are therefore the other minions left in pm's
            // lane.
            if ((g == null) || (g.GetComponent<PixelMinionView>().Controller.Lane != pm.Lane) || (g == pm.GO))
                continue;
            else
                playerMinionCount++;
        }

        foreach (GameObject g in Common.gameManager.enemyMinions) {
            if ((g == null) || (g.GetComponent<PixelMinionView>().Controller.Lane != pm.Lane) || (g == pm.GO))
                continue;
            else
                enemyMinionCount++;
        }

        // If neither side has another minion in the lane, the lane goes to pm's owner. If only one
        // side still has minions there, the lane goes to that side. If both sides have minions,
        // lanesWin is left unchanged. For example, an enemy pm with two player minions and no
        // other enemy in its lane gives the lane to the player.
        if ((playerMinionCount == 0) && (enemyMinionCount == 0) && (pm.ObjectOwner == Owner.player))
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.player;

        if ((playerMinionCount == 0) && (enemyMinionCount == 0) && (pm.ObjectOwner == Owner.enemy))
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.enemy;
        else if ((playerMinionCount > 0) && (enemyMinionCount == 0))
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.player;
        else if ((playerMinionCount == 0) && (enemyMinionCount > 0))
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.enemy;

    }
}                          
