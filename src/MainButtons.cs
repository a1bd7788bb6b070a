/*
 * Drives menu buttons: each instance has a ButtonType set in the inspector, and a click plays a
 * sound, then loads a scene, switches panels, opens an external page or toggles a setting. The
 * three menu panels are held in static fields, so the first button to start in build index 0 finds
 * and hides them, and every other button shares them. The audio and smack-talk toggles flip
 * GeneralSettings and relabel the clicked button's "Text" child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Buttonfunktionen im Hauptmenue
/// </summary>
public class MainButtons : MonoBehaviour
{
	public enum ButtonType
	{
		newgame,
		shop,
		exit,
		menu,
		facebuke,
		GameSelection,
		ClosePopUp,
		mute,
		settings,
		smackTalkSetting,
		Mission,
		dialog,
		appstore,
		credits,
		tutorial,
		greenlight,
		endless,
		treeoflife,
	}
	
	public ButtonType type;

	/*Für die SingleObject MenuButtonen*/
	private static GameObject ngt;
	private static GameObject settingsWindow;
	private static GameObject credits;

	public GameObject dialog;
	// Use this for initialization
	void Start()
	{
		// Panels are looked up by name only when the cached reference is null and the active scene
		// has build index 0; hiding them at once makes them start closed.
		if(ngt == null && SceneManager.GetActiveScene().buildIndex == 0)
		{
			ngt = GameObject.Find("Panel_newgameType");
			ngt.SetActive(false);
		}
		if(credits == null && SceneManager.GetActiveScene().buildIndex == 0)
		{
			credits = GameObject.Find("Panel_Credits");
			credits.SetActive(false);
		}
		if(settingsWindow == null && SceneManager.GetActiveScene().buildIndex == 0)
		{
			settingsWindow = GameObject.Find("Panel_Settings");
			settingsWindow.SetActive(false);
		}
	}

	void TestLoad()
	{
		Debug.Log("load scene");
		SceneManager.LoadScene("MainMenu");
	}
	
	public void OnMouseDown()
	{
		// The click sound lives on its own object, which is kept across scene loads and removed by
		// AutoDestroy, so it still plays when a case below loads a new scene.
		GameObject go = new GameObject("ClickSound");
		go.AddComponent<AudioSource>();
		go.AddComponent<AutoDestroy>();
		go.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
		go.GetComponent<AudioSource>().Play();
		DontDestroyOnLoad(go);
		switch (type)
		{
			case ButtonType.newgame:
				Common.NewGame();
				SceneManager.LoadScene("FactionSelector");
				break;
			case ButtonType.GameSelection:
				// GameSelection, settings and credits each show one of the three panels and hide
				// the other two.
				settingsWindow.SetActive(false);
				credits.SetActive(false);
				ngt.SetActive(true);
				break;
			case ButtonType.Mission:
				SceneManager.LoadScene("MissionSelector");
				break;
			case ButtonType.settings:
				settingsWindow.SetActive(true);
				credits.SetActive(false);
				ngt.SetActive(false);
				break;
			case ButtonType.ClosePopUp:
				// Hides the object three levels up, the popup that holds this button.
				transform.parent.parent.parent.gameObject.SetActive(false);
				break;
			case ButtonType.shop:
				SceneManager.LoadScene("Shop");
				break;
			case ButtonType.exit:
				Application.Quit();
				break;
			case ButtonType.menu:
				// Leaving the Game scene goes through the "ads" scene instead of straight to
				// MainMenu.
				if (SceneManager.GetActiveScene().name == "Game")
				{
				SceneManager.LoadScene("ads");
				}
				else
				{
				SceneManager.LoadScene("MainMenu");
				}
				break;
			case ButtonType.facebuke:
			// Web player builds open the page in a new browser window through JavaScript; other
			// builds use Application.OpenURL.
			if(Application.isWebPlayer)
				{
				Application.ExternalEval("window.open('https://social.example/pixelgame','_blank')");
				}
				else
				{
				Application.OpenURL("https://social.example/pixelgame");
				}
				break;
			case ButtonType.appstore:
				if(Application.isWebPlayer)
				{
					Application.ExternalEval("window.open('https://store.example/apps/details?id=com.example.pixelgame','_blank')");
				}
				else
				{
					Application.OpenURL("https://store.example/apps/details?id=com.example.pixelgame");
				}
				break;
			case ButtonType.greenlight:
					if(Application.isWebPlayer)
					{
						Application.ExternalEval("window.open('http://community.example/sharedfiles/filedetails/?id=0','_blank')");
					}
					else
					{
						Application.OpenURL("http://community.example/sharedfiles/filedetails/?id=0");
					}
				break;
			case ButtonType.mute:
				ChangeAudioSettings();
				break;
			case ButtonType.smackTalkSetting:
				SmackTalkSettings();
				break;
			case ButtonType.dialog:
				dialog.SetActive(!dialog.activeInHierarchy);
				break;
			case ButtonType.credits:
				settingsWindow.SetActive(false);
				credits.SetActive(true);
				ngt.SetActive(false);
				break;
			case ButtonType.tutorial:
				SceneManager.LoadScene("Tutorials");
				break;
			case ButtonType.endless:
				// Unlike newgame, these set Common.pixelQuest.playType after Common.NewGame() and
				// before the faction scene loads.
				Common.NewGame();
				Common.pixelQuest.playType = PlayType.endless;
				SceneManager.LoadScene("FactionSelector");
				break;
			case ButtonType.treeoflife:
				Common.NewGame();
				Common.pixelQuest.playType = PlayType.treeoflife;
				SceneManager.LoadScene("FactionSelector");
				break;
		}
	}

	private void ChangeAudioSettings()
	{		
		// The label names the next action: with sound muted, this click unmutes, stores 0 under
		// AudioSetting and shows "Mute".
		if (GeneralSettings.IsMute)
		{
			transform.Find("Text").GetComponent<TextMesh>().text = "Mute";
			PlayerPrefs.SetInt("AudioSetting", 0);
		}
		else
		{
			PlayerPrefs.SetInt("AudioSetting", 1);
			transform.Find("Text").GetComponent<TextMesh>().text = "Unmute";
		}
	
		GeneralSettings.IsMute = !GeneralSettings.IsMute;
	}

	private void SmackTalkSettings()
	{
		// Toggles first, then labels the button with what the next click will do.
		GeneralSettings.SmackTalkEnabled = !GeneralSettings.SmackTalkEnabled;
		if (GeneralSettings.SmackTalkEnabled)
			transform.Find("Text").GetComponent<TextMesh>().text = "Disable SmackTalk";
		else
			transform.Find("Text").GetComponent<TextMesh>().text = "Enable SmackTalk";
	}

}
