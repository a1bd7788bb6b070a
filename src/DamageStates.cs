using UnityEngine;

/// <summary>
/// Textures a building shows as it loses HP, from intact (0) to nearly destroyed (4).
/// </summary>
public class DamageStates : MonoBehaviour {
    public Texture[] damageStates;
}
