/*
 * Releasing the mouse on this object toggles the assigned character sheet panel on or off.
 */
using UnityEngine;

public class ShowCharacterSheet : MonoBehaviour {
    public GameObject characterSheet;
    public int minionID;

    public void OnMouseUp() {
        if (characterSheet.activeInHierarchy) {
            characterSheet.SetActive(false);
        }
        else {
            characterSheet.SetActive(true);
        }
    }
}
