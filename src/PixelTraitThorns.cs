using UnityEngine;

public class PixelTraitThorns : PixelTrait
{
    public PixelTraitThorns() { }

    protected override bool IsApply()
    {
        return true;
    }

    protected override bool CanBeTriggered()
    {
        return true;
    }

    public override void Trigger()
    {
        // Fires on every trigger with no cooldown, returning 1 damage to the attacker each time. A
        // spell has no attacker to hurt back.
        if (GetComponent<PixelMinionView>().Controller.attacker == null)
            return;
        GetComponent<PixelMinionView>().Controller.attacker.RecieveDamage(1, GetComponent<PixelMinionView>().Controller, false);
        Debug.Log("thorns");
    }
}
