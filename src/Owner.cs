/// <summary>
/// The side an object belongs to. player must stay 0: PixelProjectile flies right for owner 0.
/// </summary>
public enum Owner {
    player,
    enemy,
    neutral
}
