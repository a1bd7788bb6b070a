using UnityEngine;

/// <summary>
/// Grows or shrinks its object to the uniform scale scaleTo over a short time, then removes
/// itself. MissionMapElement adds a new one on each selection and reset; a later one, running
/// last, has the final say.
/// </summary>
public class MapScaler : MonoBehaviour {

    const float duration = 0.3f;

    public float scaleTo = 1f;

    Vector3 startScale;
    float time;

    void Start() {
        startScale = transform.localScale;
    }

    void Update() {
        time += Time.deltaTime;
        transform.localScale = Vector3.Lerp(startScale, Vector3.one * scaleTo, time / duration);
        if (time >= duration) {
            Destroy(this);
        }
    }
}
