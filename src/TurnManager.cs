/*
 * Runs the turn cycle. PreTurn pauses play, places obstacles, has the enemy AI assemble its wave,
 * pops four resources and raises PreTurntEvent. TurnStart, called by the start button, unpauses
 * play and clears lane results. While unpaused, Update summons one grid column per side every
 * three seconds, columns 0 to 5. Once all six batches are out and both minion lists are empty,
 * EndTurn pays gold and mana, raises TurnEndEvent and goes straight into the next PreTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnManager : MonoBehaviour {

    //event types

    public delegate void PreTurnHandler();
    public delegate void TurnEndedHandler();    
    public delegate void TurnStartHandler();
  
    //events
    public event PreTurnHandler PreTurntEvent;
    public event TurnEndedHandler TurnEndEvent;
    public event TurnStartHandler TurnStartEvent;
    private static TurnManager instance;
    private bool paused;    //if its pauses
    public GameObject actionBar;
    public GameObject spellBar;
    public SummaryData summaryData;

    //duhhh its for the turns
    private int turnCount;
    private int subTurn;
    private float spentTime;
    private float delay = 3;

    /// <summary>
    /// One entry per lane, reset to neutral at each TurnStart and paid out by GoldForLanesWin.
    /// </summary>
    public Owner[] lanesWin = new Owner[GeneralSettings.gameFieldHeight];

    public static TurnManager Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        instance = this;
    }
    
    public int TurnCount {
        get {
            return turnCount;
        }
    }

    public bool Paused {
        get {
            return paused;
        }
    }

    void Start() 
    {
        PreTurn();
	    spellBar.SetActive(false);
    }


    

    void Update() 
    {
        if (Common.gameEnded) return;
        // spentTime keeps growing while paused, so after a pre-turn of three seconds or more,
        // column 0 is summoned on the first frame after TurnStart.
        spentTime += Time.deltaTime;
        if (!paused&& subTurn < 6 && spentTime >= delay) {
            StartBatchSummon();
            subTurn++;
            spentTime = 0;
        }

        if (IsTurnEnded()) {
            EndTurn();
        }
    }


    void StartBatchSummon() {
        List<GridElement> allElements = GridDisplay.Instance.GridElements;

        foreach (GridElement ge in allElements) {
            // A player cell spawns when its column equals the current subTurn, and its row is used
            // as the lane.
            if ((ge.MinionID == -1) || (ge.Col != subTurn)) 
                continue;
            else{
                Common.gameManager.AddMinion(ge.Row, ge.MinionID, Owner.player);
            }
        }

        GridElementData[,] grid = Common.enemy.Ai.EnemyGrid;
        for (int i = 0; i < grid.GetLength(0); i++) {       //sorok
            for (int j = 0; j < grid.GetLength(1); j++) {   //oszlopok
                GridElementData cell = grid[i, j];
                if (cell == null ) continue;

                // Enemy cells are read the same way; null cells and -1 ids are skipped.
                if ((cell.minionID == -1 ) || (cell.col != subTurn)) continue;

                Common.gameManager.AddMinion(cell.row, cell.minionID, Owner.enemy);                
            }
        }
    }

    void PreTurn() {
        Debug.Log("Pre-turn started");

        summaryData = new SummaryData();

        paused = true;
        Common.pixelTerrain.GenerateObstacles();
        Common.enemy.Ai.AssembleNextWave();        
        for (int i = 0; i < GeneralSettings.StartPoppedResource; i++) {
            Common.pixelTerrain.AddObject(PixelCollectibleType.random);
        }  


        PreTurntEvent();

        
    }

    public void TurnStart() {


        Debug.Log("Turn started");
        Messenger.Message = "Turn started";

        lanesWin = new Owner[GeneralSettings.gameFieldHeight] {Owner.neutral, Owner.neutral, Owner.neutral, Owner.neutral};

        paused = false;


        actionBar.SetActive(false);
        spellBar.SetActive(true);
        TurnStartEvent();
               
    }

    bool IsTurnEnded() {
        // Six batches alone do not end the turn; it ends only once both minion lists are empty as
        // well.
        if (subTurn >= 6 && Common.gameManager.playerMinions.Count <= 0 && Common.gameManager.enemyMinions.Count <= 0) {
            return true;
        } else {
            return false;
        }
    }


    void EndTurn() {
        Debug.Log("Turn Ended");
        Messenger.Message = "Turn ended";
        paused = true;
        subTurn = 0;
        spentTime = 0;
        turnCount++;

        GoldForLanesWin();

        // The enemy gets its per-round coins here and its lane gold directly in GoldForLanesWin,
        // while the player's lane gold goes into summaryData.laneGold.
        Common.player.Coin += summaryData.sumGold;
        Common.player.Mana += summaryData.sumMana;
        Common.enemy.Coin  += Common.pixelQuest.enemyCoinPerRound;
        TurnEndEvent();
        actionBar.SetActive(true);
	    spellBar.SetActive(false);
        PreTurn();
    }

    /// <summary>
    /// Each lane won pays 5 gold, so with lanes enemy, player, neutral, player the enemy gets 5 and
    /// laneGold grows by 10.
    /// </summary>
    void GoldForLanesWin() {
        foreach (Owner o in lanesWin) {
            if (o == Owner.enemy) {
                Common.enemy.Coin += GeneralSettings.GoldForLaneWin;
                continue;
            }
            else if (o == Owner.player) {
                summaryData.laneGold += GeneralSettings.GoldForLaneWin;
                continue;
            }
            else continue;
        }
    }
    
}
