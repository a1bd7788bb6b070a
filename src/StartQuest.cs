/*
 * Hidden start-quest button that launches the selected quest in campaign mode when clicked.
 */
using UnityEngine;

public class StartQuest : MonoBehaviour {

	public static GameObject go;
	public static PixelQuestData selectedQuest;

    void Awake()
    {
        // The static reference lets other code show the button again after it hides itself here.
        go = gameObject;
        go.SetActive(false);
    }

	void OnMouseDown () {
		Common.NewGame(selectedQuest);
		Common.IsCampaignMode = true;
		Application.LoadLevel("FactionSelector");
	}
}
