/// <summary>
/// Three states: idle, move and attack, numbered 0 to 2.
/// </summary>
public enum InteractableState {
    idle,
    move,
    attack
}
