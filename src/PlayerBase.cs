/*
 * Abstract state shared by the player and the enemy: resources, unlocked and chosen content IDs,
 * and the castable minions and spells built from those IDs. The Score, Coin and Mana setters also
 * refresh scene UI text, and Score runs the win check. Starting resources depend on whether the
 * concrete type is Player. Set ChosenFaction first, which fills chosenMinions, then call
 * GenerateCastables. Reset restores resources and empties the castable lists but keeps the chosen
 * IDs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class PlayerBase  {

    // Variables
    protected int ruby;
    protected int score;
    protected int coin;
    protected int mana;

    // Lists
    protected List<int> unlockedMinion = new List<int>();
    protected List<int> unlockedFaction = new List<int>();
    protected List<int> chosenFactions = new List<int>();
    protected List<int> chosenMinions = new List<int>();
    protected List<int> chosenSpells = new List<int>();
    protected List<int> chosenBuildings = new List<int>();

    // Dynamic Variables
    protected List<Castable> minions = new List<Castable>();
    protected List<Castable> spells = new List<Castable>();

    // Dynamic Variables
    public int FlagID;
    public GameObject[] buildings = new GameObject[GeneralSettings.gameFieldHeight];

    // Constructors
	public PlayerBase () {
        // Goes through the Coin and Mana setters, so a Player's UI text updates during
        // construction when those objects exist.
        SetStartingResource();
    }

    private void SetStartingResource()
    {
        // Only the exact type Player gets the general starting values; every other subclass takes
        // the enemy values from Common.pixelQuest.
        if(GetType() == typeof(Player))
        {
            Coin = GeneralSettings._StartingGold;
            Mana = GeneralSettings._StartingMana;
        }
        else
        {
            Coin = Common.pixelQuest.enemyStartingGold;
            Mana = Common.pixelQuest.enemyStartingMana;
        }
    }

    #region Getter Setter
    // Getter Setter
    public int Score
    {
        get { return score; }
        set 
        { 
            score = value;
            // Shows both scores, such as "3 : 2", so Common.player and Common.enemy must both
            // exist before any score is set.
            GameObject.Find("Point/Text").GetComponent<Text>().text = Common.player.Score + " : " + Common.enemy.Score;

            if (GetType() == typeof(Player))
            {
                Common.gameManager.isWin(Owner.player, score);
            }
            else
            {
                Common.gameManager.isWin(Owner.enemy, score);
            }
        }
    }

    public int Ruby
    {
        get { return ruby; }
        // Also saves the new value to PlayerPrefs under the key "coin".
        set { PlayerPrefs.SetInt("coin", value); ruby = value; }
    }

    public Castable RandomAction
    {
        get {
            if (minions.Count < 1)
                return null;
            else
            {
                // The integer Range excludes its maximum, so r runs from 0 to Count-1.
                int r = UnityEngine.Random.Range(0, minions.Count);
                return minions[r];
            }
        }
    }
    
    public Castable NextMinion(int i)
    {
        // Any index at or past the end returns null instead of throwing.
        if (minions.Count <= i)
        {
            return null;
        }
        else
        {
            return minions[i];
        }
    }

    public Castable NextSpell(int i)
    {
        if (spells.Count <= i)
        {
            return null;
        }
        else
        {
            return spells[i];
        }
    }
    public List<int> UnlockedFaction
    {
        get { return unlockedFaction; }
    }

    public List<int> UnlockedMinion
    {
        get { return unlockedMinion; }
    }
    
    public int Coin
    {
        get { return coin; }
        set 
        { 
            coin = value;
            // Updates the UI only for Player, and only when the "Coin/Text" object is in the
            // scene.
            if (GameObject.Find("Coin/Text") != null && GetType() == typeof(Player))
            {
                GameObject.Find("Coin/Text").GetComponent<Text>().text = ": " + coin;
            }
        }
    }

    public int Mana
    {
        get { return mana; }
        set 
        { 
            mana = value;
            if(GameObject.Find("Mana/Text") != null && GetType() == typeof(Player))
            {
                GameObject.Find("Mana/Text").GetComponent<Text>().text = ": " + mana;
            }
        }
    }

    public List<int> ChosenFaction
    {
        get { return chosenFactions; }
        // Replacing the faction list also recomputes chosenMinions from it.
        set { chosenFactions = value; chosenMinions = MinionIOManager.Instance.GetMinionsByFaction(chosenFactions);  }
    }

    public List<Castable> Minions
    {
        get { return minions; }
    }
    
    public List<Castable> Spells
    {
        get { return spells; }

    }
    #endregion
    
    public void Reset()
    {
        SetStartingResource();
        score = 0;
        // The integer Range gives a FlagID from 1 to 4.
        FlagID = UnityEngine.Random.Range(1, 5);
        buildings = new GameObject[GeneralSettings.gameFieldHeight];
        spells = new List<Castable>();
        minions = new List<Castable>();
    }

    // Generator
    private void GetSpells()
    {
        List<string> fN = FactionIOManager.Instance.GetFactionNames(chosenFactions);
        chosenSpells = SpellIOManager.Instance.GetSpellByFactionName(fN);

    }

    /// <summary>
    /// Fills chosenBuildings with the buildings of the chosen factions, looked up by faction name.
    /// </summary>
    public void GetBuildings()
    {
        List<string> fN = FactionIOManager.Instance.GetFactionNames(chosenFactions);
        chosenBuildings = TerrainObjectIOManager.Instance.GetBuildingsByFactionName(fN);
    }

    /// <summary>
    /// Appends to the existing lists, so calling it twice without Reset adds duplicates.
    /// </summary>
    public virtual void GenerateCastables()
    {
        foreach(int m in chosenMinions)
        {
            minions.Add(new Castable(m, ActionType.creature));
        }

        // Only Player looks up spells from its factions; other types use whatever chosenSpells
        // already holds.
        if(GetType() == typeof(Player))
        {
            GetSpells();
        }

        foreach (int s in chosenSpells)
        {
            spells.Add(new Castable(s, ActionType.spell));
        }
    }

}
