using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The computer side (Common.enemy). Its AI plans the waves; it taunts through the messenger.
/// </summary>
public class Enemy : PlayerBase {

    EnemyAI ai = new EnemyAI();

    public EnemyAI Ai {
        get {
            return ai;
        }
    }

    /// <summary>
    /// Made by Common.NewGame after the quest is set. A campaign quest brings its own minions;
    /// otherwise three different factions are drawn. Castables are generated at once, since
    /// GameManager.Start preloads them.
    /// </summary>
    public Enemy() {
        FlagID = Random.Range(1, 5);

        if (Common.pixelQuest.aiMinions != null && Common.pixelQuest.aiMinions.Length > 0) {
            chosenMinions = new List<int>(Common.pixelQuest.aiMinions);
        }
        else {
            List<int> factions = new List<int>();
            int count = FactionIOManager.Instance.DataCount;
            while (factions.Count < 3 && factions.Count < count) {
                int f = Random.Range(0, count);
                if (!factions.Contains(f))
                    factions.Add(f);
            }
            ChosenFaction = factions;
        }

        GenerateCastables();
    }

    /// <summary>
    /// Shows a taunt only while the player's setting and the game manager allow it; talking starts
    /// GameManager's cooldown.
    /// </summary>
    public void SmackTalk(SmackTalkType type) {
        if (!GeneralSettings.SmackTalkEnabled || !Common.gameManager.SmackTalkEnabled)
            return;

        switch (type) {
            case SmackTalkType.playerWin:
                Messenger.Message = "Enemy: You got lucky this time!";
                break;
            case SmackTalkType.playerLoose:
                Messenger.Message = "Enemy: Ha! Back to the menu with you!";
                break;
            case SmackTalkType.playerMinionDied:
                Messenger.Message = "Enemy: One less of yours!";
                break;
            case SmackTalkType.enemyMinionDied:
                Messenger.Message = "Enemy: That one was weak anyway.";
                break;
        }
        Common.gameManager.SmackTalkEnabled = false;
    }
}
