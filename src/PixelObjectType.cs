/// <summary>
/// Broad kinds of thing that stand on the field: minions, buildings, obstacles and pick-ups.
/// </summary>
public enum PixelObjectType {
    minion,
    building,
    obstacle,
    collectible
}
