using UnityEngine;

public class MenuMusic : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Keeps the music playing across scenes. MainMenu looks up this name before spawning
        // another.
        DontDestroyOnLoad(gameObject);
	}	
}
