/*
 * Holds the game's tuning constants for the economy, turns, field size and matches, plus two
 * static switches for mute and smack talk.
 */
using UnityEngine;

public static class GeneralSettings {

    public const int DefaultMission = 1;
    public const int _StartingGold = 40;
    public const int _StartingMana = 20;
    public const int _goldPerRound = 30; 
    public const int _manaPerRound = 10;
    public const int GoldForTower = 30;
    public const int GoldForLaneWin = 5;


    public const int GameFieldWidth = 16;
    public const int ObstaclesPerLanePerHalf = 1;           //nem hasznald
    public const bool GenerateObstabcle = true;
    public const bool GenerateTowers = true;
    /// <summary>
    /// Number of lanes. TurnManager sizes lanesWin with it, and TurnStart refills that array with
    /// exactly four listed entries, so any other value fails to compile until that list matches.
    /// </summary>
    public const int gameFieldHeight = 4;

  
    /// <summary>
    /// Number of action buttons GameManager.Awake creates.
    /// </summary>
    public const int NumberOfActions = 9;


    /// <summary>
    /// isWin compares a side's score with this using &gt;=.
    /// </summary>
    public const int WinTreshold = 10; //scores needed for win

    public const float ResourcePopRate = 10;     //time between resources pop
    public const int StartPoppedResource = 4;      //number of resources that pop at turn start

    public const int WinRubyBonus = 25;
    public const int LooseRubyBonus = 10;

    public const int BuildingActionChance = 25;

    public const float DamageDelay = 0.3f;
    public const float AIPlayInterval = 1f;
    private static bool smackTalkEnabled;
    private static bool isMute = false;
    /// <summary>
    /// Setting IsMute drives the global AudioListener volume: 0 when muted, 1 otherwise.
    /// </summary>
    public static bool IsMute { get { return isMute; } set { isMute = value; AudioListener.volume = isMute ? 0 : 1; } }

    public static bool SmackTalkEnabled { get { return smackTalkEnabled; } set { smackTalkEnabled =value; } }


    public const bool EnableMinionTest = false;
    public const int minionID = 24;

    public const bool EnableSpellTest = false;
    public const int spellID = 6;

    public const bool EnableBuildingTest = false;
    public const int buildingID = 15;

    
}
