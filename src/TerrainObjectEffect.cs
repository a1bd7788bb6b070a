using UnityEngine;

/// <summary>
/// Effect prefabs an obstacle's model may carry; PixelObstacle takes them over.
/// </summary>
public class TerrainObjectEffect : MonoBehaviour {
    public GameObject damageEffect;
    public GameObject deathEffect;
}
