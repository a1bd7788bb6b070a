/// <summary>
/// The player's income of one round. TurnManager makes a new one each pre-turn and pays sumGold
/// and sumMana at turn end.
/// </summary>
public class SummaryData {
    public int laneGold;
    public int towerGold;
    public int collectedGold;
    public int collectedMana;

    /// <summary>
    /// Round gold plus the gold of won lanes, destroyed towers and pick-ups.
    /// </summary>
    public int sumGold {
        get {
            return GeneralSettings._goldPerRound + laneGold + towerGold + collectedGold;
        }
    }

    /// <summary>
    /// Round mana plus the mana of pick-ups.
    /// </summary>
    public int sumMana {
        get {
            return GeneralSettings._manaPerRound + collectedMana;
        }
    }
}
