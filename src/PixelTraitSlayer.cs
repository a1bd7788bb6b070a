using UnityEngine;

public class PixelTraitSlayer : PixelTrait
{

    /// <summary>
    /// Loaded by the first trigger and shared by all instances, because the field is static (Unity
    /// allows no loading in a script's initializers).
    /// </summary>
    private static GameObject critPrefab;

    public SubType subTypeToApply;

    protected override bool IsApply()
    {
        // Dead targets are excluded so the bonus and crit effect never fire on a corpse.
        if (GetComponent<PixelMinionView>().Controller.Target.IsDead)
            return false;

        return GetComponent<PixelMinionView>().Controller.Target.ObjectSubTypes.Contains(subTypeToApply);
    }

    protected override bool CanBeTriggered()
    {
        return true;
    }

    public override void Trigger()
    {
        if (IsApply())
        {
            Debug.Log("PixelTraitSlayer triggered on: " + gameObject.name);
            // Adds the attacker's full damage again as a modifier, so a 5 damage minion deals 10
            // against a matching subtype.
            GetComponent<PixelMinionView>().Controller.dealtDamageModifier += GetComponent<PixelMinionView>().Controller.Damage;

            //Play Effect

            if (critPrefab == null)
                critPrefab = Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Crit");
            GameObject go = Instantiate(critPrefab);
            go.transform.position = GetComponent<PixelMinionView>().Controller.Target.Model.transform.position;
        }
    }
}
