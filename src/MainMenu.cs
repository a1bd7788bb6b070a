/*
 * Starts the persistent menu music when none exists and shows the player's ruby count.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour {

    public GameObject ruby;
	
	void Awake () {
        if(GameObject.Find("MenuMusic") == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/MenuMusic"));
            // Renaming drops the "(Clone)" suffix, so the next Find sees this object and no second
            // copy starts.
            go.name = "MenuMusic";
        }
	}

    void Start()
    {
        ruby.GetComponent<Text>().text = ": " + Common.player.Ruby;
    }

	void Update () {
	
	}
}
