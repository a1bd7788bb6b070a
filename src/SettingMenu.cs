/*
 * Sets the mute and smack-talk button labels on Awake so each names the action a click will take,
 * matching the text MainButtons writes on each toggle.
 */
using UnityEngine;

public class SettingMenu : MonoBehaviour {

    public GameObject muteButton;

    public GameObject SmackTalkButton;
	// Use this for initialization
	void Awake () {
        if (GeneralSettings.IsMute)
        {
            muteButton.transform.Find("Text").GetComponent<TextMesh>().text = "Unmute";
        }
        else
        {
            muteButton.transform.Find("Text").GetComponent<TextMesh>().text = "Mute";
        }

        if (GeneralSettings.SmackTalkEnabled)
        {
            SmackTalkButton.transform.Find("Text").GetComponent<TextMesh>().text = "Disable SmackTalk";
        }
        else
        {
            SmackTalkButton.transform.Find("Text").GetComponent<TextMesh>().text = "Enable SmackTalk";
        }

        

	}

}
