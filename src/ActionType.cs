/// <summary>
/// What a castable or action button plays: a minion or a spell.
/// </summary>
public enum ActionType {
    creature,
    spell
}
