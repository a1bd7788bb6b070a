/// <summary>
/// Marks what can attack (PixelInteractable); nothing calls through it.
/// </summary>
public interface Attacker {
}
