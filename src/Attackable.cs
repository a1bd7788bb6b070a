/// <summary>
/// Marks what can be attacked (PixelInteractable); nothing calls through it.
/// </summary>
public interface Attackable {
}
