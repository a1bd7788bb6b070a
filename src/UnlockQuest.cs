/*
 * Hidden unlock button that plays an effect and unlocks the mission map element when clicked.
 */
using UnityEngine;

public class UnlockQuest : MonoBehaviour {

    public GameObject unlockEffect;
    public static GameObject go;

    void Awake()
    {
        go = gameObject;
        go.SetActive(false);
    }

	void OnMouseDown () {
        // The effect is spawned at the button's own position with no rotation.
        Instantiate(unlockEffect, transform.position, Quaternion.identity);
		MissionMapElement.Unlock();
	}
}
