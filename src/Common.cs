using UnityEngine;

/// <summary>
/// Game state shared by the scenes.
/// </summary>
public static class Common {

    // Declared before player: initializers run in order, and a PlayerBase reads the quest.
    public static PixelQuestData pixelQuest = new PixelQuestData();
    public static Player player = new Player();
    /// <summary>
    /// Null until the first NewGame.
    /// </summary>
    public static Enemy enemy;

    public static GameManager gameManager;
    public static PixelTerrain pixelTerrain;
    public static FactionSelection factionSelect;

    public static bool gameEnded;
    public static bool IsCampaignMode;

    /// <summary>
    /// A new game on a fresh quest.
    /// </summary>
    public static void NewGame() {
        NewGame(new PixelQuestData());
    }

    /// <summary>
    /// A new game on that quest's settings: campaign mode cleared (StartQuest sets it after), the
    /// player reset (its chosen factions survive) and a new enemy.
    /// </summary>
    public static void NewGame(PixelQuestData quest) {
        pixelQuest = quest;
        gameEnded = false;
        IsCampaignMode = false;
        player.Reset();
        enemy = new Enemy();
    }
}
