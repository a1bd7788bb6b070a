/// <summary>
/// Minion data's "type" strings are parsed into these by name. none must stay first, as the
/// default of PixelInteractable.HasTrait.
/// </summary>
public enum SubType {
    none,
    building,
    flying,
    demon,
    undead,
    human,
    magical,
    holy
}
