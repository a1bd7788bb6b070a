/// <summary>
/// Kinds of obstacle, with damage as the only member.
/// </summary>
public enum PixelObstacleType {
    damage
}
