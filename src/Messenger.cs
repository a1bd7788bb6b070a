/*
 * Shows one on-screen message at a time. Setting the static Message shows it for three seconds,
 * and the scene's Messenger hides the background when the time runs out.
 */
using UnityEngine;

public class Messenger : MonoBehaviour {

	static float messageDelay = 0;

	static string message;

	static GameObject bg;
	static UnityEngine.UI.Text text;

	public static string Message {
		set {
			// A new message replaces the current one and restarts the full three seconds.
			messageDelay = 3;
			message = value;
		}
	}

	// Use this for initialization
	void Start () {
		GameObject textFiled = transform.Find("Text").gameObject;
		bg = transform.Find("bg").gameObject;

		text = textFiled.GetComponent<UnityEngine.UI.Text>();
		
		bg.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (messageDelay > 0) {
			bg.SetActive(true);
			text.text = message;
			messageDelay -= Time.deltaTime;
		} else {
			text.text = "";
			bg.SetActive(false);
		}
	}
}
