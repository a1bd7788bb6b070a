/// <summary>
/// The moments the enemy taunts the player at (Enemy.SmackTalk).
/// </summary>
public enum SmackTalkType {
    playerWin,
    playerLoose,
    playerMinionDied,
    enemyMinionDied
}
