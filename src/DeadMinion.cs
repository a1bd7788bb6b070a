using UnityEngine;

/// <summary>
/// A corpse left by a dead minion, which a raise spell can bring back.
/// </summary>
public class DeadMinion : MonoBehaviour {
    public int lane;
    public Owner owner;
}
