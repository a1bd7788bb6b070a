using UnityEngine;

/// <summary>
/// Destroys its object destroyTime seconds after it starts, so a time set right after
/// AddComponent counts.
/// </summary>
public class AutoDestroy : MonoBehaviour {
    public float destroyTime = 3f;

    void Start() {
        Destroy(gameObject, destroyTime);
    }
}
