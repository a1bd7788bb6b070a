/*
 * Poisons the minion's current target when that target is a minion without the poison-immune
 * trait. It adds a `DamageOverTime` to the target, or reuses one already there, and sets it to 1
 * damage for a duration of 7.
 */
using UnityEngine;

public class PixelTraitPoison : PixelTrait
{
    public PixelTraitPoison()
    {
    }

    protected override bool IsApply()
    {
        return GetComponent<PixelMinionView>().Controller.Target.ObjectType == PixelObjectType.minion;
    }

    protected override bool CanBeTriggered()
    {
        return (((GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO)
            .GetComponent<PixelTraitPosionImmune>() == null);
    }

    public override void Trigger()
    {
        if (IsApply() && CanBeTriggered())
        {
            DamageOverTime dot = ((GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO).GetComponent<DamageOverTime>();
            // An existing component is reused and its values are set again, so repeated hits never
            // add a second one.
            if (dot == null)
            {
                dot = ((GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO).AddComponent<DamageOverTime>();
                dot.Effect = Resources.Load<GameObject>("Graphics/Effects/Poison");
            }
            dot.damage = 1;
            dot.Duration = 7;
        }
    }
}
