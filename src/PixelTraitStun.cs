/*
 * Stuns the target minion for 2 seconds, at most once per 3-second cooldown. `Update` counts time
 * up in `lastTrigger`, and `CanBeTriggered` resets it to 0 when firing.
 */
using UnityEngine;

public class PixelTraitStun : PixelTrait
{
	private const float stunTime = 2.0f;
	private float cooldown = 3.0f;
	/// <summary>
	/// Starts equal to the cooldown, so the first hit can stun at once.
	/// </summary>
	private float lastTrigger = 3.0f;

	public PixelTraitStun()
	{
		
	}

	private void Update()
	{
		if (lastTrigger < cooldown)
		{
			lastTrigger += Time.deltaTime;
		}
	}

	protected override bool IsApply()
	{
		if (GetComponent<PixelMinionView>().Controller.Target.ObjectType == PixelObjectType.minion)
		{
			return true;
		}
		return false;
	}

	protected override bool CanBeTriggered()
	{
		if (lastTrigger >= cooldown)
		{
			lastTrigger = 0.0f;
			return true;
		}

		return false;
	}

	public override void Trigger()
	{
		// `IsApply` runs first, so a target that is not a minion never uses up the cooldown.
		if (IsApply() && CanBeTriggered())
		{
			((GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO).GetComponent<PixelMinionView>().Stun(stunTime);
		}
	}
}
