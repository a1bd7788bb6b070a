using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The faction selector's start button: FactionSelection shows it once three factions are chosen.
/// </summary>
public class StartGame : MonoBehaviour {

    void OnMouseDown() {
        SceneManager.LoadScene("Game");
    }
}
