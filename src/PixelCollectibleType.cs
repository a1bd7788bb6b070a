/// <summary>
/// random must stay last: PixelCollectible draws a type among all members but the last.
/// </summary>
public enum PixelCollectibleType {
    gold,
    mana,
    random
}
