// Stand-in for the ad service: the "ads" scene shows no ad and goes straight on to MainMenu.
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsStandIn : MonoBehaviour {
	void Start() {
		SceneManager.LoadScene("MainMenu");
	}
}
