/*
 * Player profile built from `PlayerPrefs`. It loads coin into `ruby`, reads the unlocked faction
 * IDs from a comma-separated string, and looks up those factions' minions. When no factions are
 * stored, factions 0, 1 and 2 are unlocked and saved.
 */
using UnityEngine;
using System.Collections.Generic;



public class Player : PlayerBase
{
    public Player()
    {
        ruby = PlayerPrefs.GetInt("coin", 0);

        LoadUnlockedFactions();

        //Set a random flag up for the player
        FlagID = Random.Range(1, 5);

        CreatePlayerData();
    }

    private void CreatePlayerData()
    {
        //If no pref is existing the list is probably empty so we give him all the factions!
        if(unlockedFaction.Count <= 0)
        {
            UnlockFaction(0);
            UnlockFaction(1);
            UnlockFaction(2);
        }
    }

    public void UnlockFaction(int value)
    {
        // Duplicates are ignored. Otherwise the string is rebuilt from the list plus the new
        // value, so [0,1] plus 2 saves "0,1,2", and a reload keeps the list and minions in step.
        if (!unlockedFaction.Contains(value))
        {
            string savedString = string.Empty;
            foreach (int prevValue in unlockedFaction)
            {
                savedString += prevValue + ",";
            }
            savedString += value;

            PlayerPrefs.SetString("UnlockedFactions", savedString);
            LoadUnlockedFactions();
        }
    }


    public void LoadUnlockedFactions()
    {
        #region Factions

        // A missing key splits into one empty entry that the trim check skips; a non-numeric entry
        // makes `int.Parse` throw.
        string[] values = PlayerPrefs.GetString("UnlockedFactions").Split(',');
        List<string> strValues = new List<string>(values);

        unlockedFaction.Clear();

        foreach (string value in strValues)
        {
            if (value.Trim() != string.Empty)
            {
                unlockedFaction.Add(int.Parse(value));
            }
        }

        #endregion

        #region Minions

        unlockedMinion.Clear();
        // The minion lookup gets the raw split strings, including any empty entries.
        unlockedMinion = MinionIOManager.Instance.GetMinionsByFaction(strValues);
        
        #endregion
    }

}
