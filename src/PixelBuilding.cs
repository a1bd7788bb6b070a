/*
 * A defensive building that fires projectiles at nearby targets, with health shown by an HP bar
 * and by damage textures. The constructor sets its stats, CreateView attaches a PixelBuildingView,
 * and that view's per-frame timer gates Attack. When destroyed, the building credits gold to the
 * side that did not own it.
 */
using UnityEngine;

public class PixelBuilding : PixelObstacle {

	private PixelBuildingView view;

    public PixelBuilding(GameObject parentTile, int id = -1, Owner o = Owner.neutral)
		: base(parentTile, id, o, false)
    {
		// In tree-of-life play both maximum and current HP are reset to 100, replacing whatever
		// the base constructor set.
		if(Common.pixelQuest.playType == PlayType.treeoflife)
		{
			maxHP = actualHP = 100;
		}
        objectType = PixelObjectType.building;
        pot = PixelObstacleType.damage;
		objectSubTypes.Add(SubType.building);

        attackSpeed = 1.5f;
        range = 4;
		projectile = Resources.Load<GameObject>("Graphics/Effects/BallistaProjectile");

		objectSubTypes.Add(SubType.building);
    }

    protected override void Attack()
    {
        if (Common.gameEnded)
        {
            return;
        }
        // view.attackDelay counts up in PixelBuildingView.Update and is zeroed after each shot;
        // with attackSpeed 1.5 this allows at most one shot per 1.5 seconds.
        if (view.attackDelay < attackSpeed)
        {
            return;
        }
        GameObject p = GameObject.Instantiate(projectile);

        // Enemy projectiles are turned 180 degrees about Y so they face the opposite way to player
        // ones.
        if (owner == Owner.enemy)
            p.transform.eulerAngles += new Vector3(0, 180, 0);

        PixelProjectile proj = p.AddComponent<PixelProjectile>();
        // The projectile gets this building as its source through Init.
        proj.Init(this);

        view.attackDelay = 0;
    }

	protected override void CreateView()
    {
        base.CreateView();
        view = model.AddComponent<PixelBuildingView>();
        view.controller = this;

		// if the building has a Flag GameObject, set the flag of that team as its sprite

		Transform flag = view.transform.Find("Flag");
		if(flag != null){
			Sprite flagTexture;

			if(owner == Owner.player){
				flagTexture = Resources.Load<Sprite>("Graphics/Flags/Flag0" + Common.player.FlagID);
			}
			else{
				flagTexture = Resources.Load<Sprite>("Graphics/Flags/Flag0" + Common.enemy.FlagID);
			}

			flag.GetComponent<SpriteRenderer>().sprite = flagTexture;
		}
    }

	/// <summary>
	/// Overridden to do nothing, so special damage effects from an attacker have no extra effect on
	/// a building.
	/// </summary>
	protected override void SpecialDamageRecieve(PixelInteractable attacker)
	{
		return;
	}

	public override void UpdateHPBar()
    {
        // Returns until CreateView has assigned the view, so calls made before that do nothing.
        if (view == null)
            return;
		Transform hp = view.HPBar.transform.FindChild("hp_actual");
        // The bar's full width is 3 local units; at 50 of 100 HP the x scale becomes 3 * 0.5 =
        // 1.5.
        hp.localScale = new Vector3(3 * ((float)ActualHP / maxHP), hp.localScale.y, hp.localScale.z);
    }

    protected override void UpdateTexture()
    {
        if (view.GetComponent<DamageStates>() == null
            || view.GetComponent<DamageStates>().damageStates.Length <= 0)
        {
            return;
        }

        // Above 80% shows the undamaged first texture; below 80%, each 20% band picks the next
        // texture, needing at least five entries. Exactly 80, 60, 40 or 20 percent matches no band
        // and keeps the current texture.
        if (actualHP > maxHP * 0.8f)
        {
            view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[0];
        }
        else if (actualHP < maxHP * 0.8f && actualHP > maxHP * 0.6f)
        {
            view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[1];
        }
        else if (actualHP < maxHP * 0.6f && actualHP > maxHP * 0.4f)
        {
            view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[2];
        }
        else if (actualHP < maxHP * 0.4f && actualHP > maxHP * 0.2f)
        {
            view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[3];
        }
        else if (actualHP < maxHP * 0.2)
        {
            view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[4];
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        // An enemy tower's gold goes to the player's turn summary, and a player tower's gold goes
        // straight to the enemy's coins; neutral buildings give nothing.
        if (owner == Owner.enemy)
        {
            TurnManager.Instance.summaryData.towerGold += GeneralSettings.GoldForTower;
        }
        else if (owner == Owner.player)
        {
            Common.enemy.Coin += GeneralSettings.GoldForTower;
        }

    }

    public void Heal(int amount)
    {
        // Healing is capped at maxHP: with maxHP 100, 95 HP healed by 10 ends at 100.
        if (actualHP + amount >= maxHP)
            actualHP = maxHP;
        else
            actualHP += amount;
        // Both displays are refreshed so the bar and damage texture match the new HP.
        UpdateHPBar();
        UpdateTexture();
    }

}
