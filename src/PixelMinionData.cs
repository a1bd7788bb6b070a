/*
 * Stats, cost, description and asset references for one minion type, held as plain public fields
 * with no logic of their own. The two string lists start out null until something assigns them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One minion's data, filled by MinionIOManager.GetPMDbyID and read by PixelMinion.
/// </summary>
public class PixelMinionData {
    public int id;
    public int tier;
    public int HP;
    public string name;
    public int range;
    public float attackSpeed;
    public int playCost;
    public string minionDescription;
    public GameObject projectile;
    public GameObject attackEffect;
    public GameObject hitEffect;
    public int damage;
    public string prefabPath;
    public Sprite icon;
    public GameObject deathEffect;
    public List<string> traits;
    public List<string> subTypes;
}
