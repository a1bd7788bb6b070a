/*
 * Drives the main menu through clicks and checks what it shows, which scenes it opens, and which
 * settings it stores. Rubies come from PlayerPrefs "coin", which a test can set in the Launch
 * callback before the menu reads it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1-6: the main menu.
/// </summary>
public class MenuTests : Scenario {
	static bool Shown(string path) {
		// A path counts as shown when Host.Find returns an object for it.
		return Host.Find(path) != null;
	}

	[Fact]
	public void MenuShowsRubiesAndKeepsOneMusic() {
		Launch(() => PlayerPrefs.SetInt("coin", 120));
		Assert.Equal(": 120", TextOf("MainMenu/Ruby"));
		GameObject music = Host.Find("MenuMusic");
		Host.Click("Shop");
		Host.Click("Menu");
		Assert.Equal("MainMenu", SceneName);
		// A trip to the shop and back leaves exactly one MenuMusic, and it is the same object as
		// before.
		Assert.Single(Engine.SceneRoots().FindAll(go => go.name == "MenuMusic"));
		Assert.Same(music, Host.Find("MenuMusic"));
	}

	[Fact]
	public void PanelsShowOneAtATime() {
		Launch();
		// No panel shows at start. Each button opens its own panel and closes the one open before
		// it.
		Assert.False(Shown("Panel_newgameType") || Shown("Panel_Settings") || Shown("Panel_Credits"));
		Host.Click("Play");
		Assert.True(Shown("Panel_newgameType"));
		Host.Click("Settings");
		Assert.True(Shown("Panel_Settings"));
		Assert.False(Shown("Panel_newgameType"));
		Host.Click("Credits");
		Assert.True(Shown("Panel_Credits"));
		Assert.False(Shown("Panel_Settings"));
		Host.Click("Panel_Credits/Frame/Buttons/Close");
		Assert.False(Shown("Panel_Credits"));
		// Each click on Dialog toggles DialogBox.
		Host.Click("Dialog");
		Assert.True(Shown("DialogBox"));
		Host.Click("Dialog");
		Assert.False(Shown("DialogBox"));
	}

	[Fact]
	public void MuteFlipsSoundLabelAndSetting() {
		Launch();
		Host.Click("Settings");
		const string label = "Panel_Settings/Frame/Buttons/Mute/Text";
		Assert.Equal("Mute", TextOf(label));
		Host.Click("Panel_Settings/Frame/Buttons/Mute");
		Assert.True(GeneralSettings.IsMute);
		// Muting sets the listener volume to 0 and stores 1 under AudioSetting. Unmuting sets the
		// volume to 1 and stores 0.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Unmute", TextOf(label));
		Assert.Equal(1, PlayerPrefs.GetInt("AudioSetting"));
		Host.Click("Panel_Settings/Frame/Buttons/Mute");
		Assert.False(GeneralSettings.IsMute);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("Mute", TextOf(label));
		Assert.Equal(0, PlayerPrefs.GetInt("AudioSetting"));
	}

	[Fact]
	public void SmackTalkSettingFlipsWithLabel() {
		Launch();
		Host.Click("Settings");
		const string label = "Panel_Settings/Frame/Buttons/SmackTalk/Text";
		Assert.Equal("Enable SmackTalk", TextOf(label));
		// Each click flips the setting and swaps the label between Enable and Disable.
		Host.Click("Panel_Settings/Frame/Buttons/SmackTalk");
		Assert.True(GeneralSettings.SmackTalkEnabled);
		Assert.Equal("Disable SmackTalk", TextOf(label));
		Host.Click("Panel_Settings/Frame/Buttons/SmackTalk");
		Assert.False(GeneralSettings.SmackTalkEnabled);
		Assert.Equal("Enable SmackTalk", TextOf(label));
	}

	[Fact]
	public void PlayButtonsOpenSelectorWithTheirPlayType() {
		Launch();
		string[] buttons = { "NewGame", "Endless", "TreeOfLife" };
		PlayType[] types = { PlayType.normal, PlayType.endless, PlayType.treeoflife };
		// Each button opens FactionSelector with its own play type, and Menu returns to MainMenu
		// before the next button is tried.
		for (int i = 0; i < buttons.Length; i++) {
			Host.Click("Play");
			Host.Click(buttons[i]);
			Assert.Equal("FactionSelector", SceneName);
			Assert.Equal(types[i], Common.pixelQuest.playType);
			Host.Click("Menu");
			Assert.Equal("MainMenu", SceneName);
		}
	}

	[Fact]
	public void SceneButtonsOpenTheirScenesAndMenuGoesBack() {
		Launch();
		string[] buttons = { "Missions", "Shop", "Tutorial" };
		string[] scenes = { "MissionSelector", "Shop", "Tutorials" };
		for (int i = 0; i < buttons.Length; i++) {
			Host.Click(buttons[i]);
			Assert.Equal(scenes[i], SceneName);
			Host.Click("Menu");
			Assert.Equal("MainMenu", SceneName);
		}
		Host.Click("Exit");
		// Exit only records a quit request on the engine.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void MenuFromMatchGoesThroughAds() {
		Launch();
		StartMatch();
		Engine.Press(Host.Find("Menu"));
		// One frame after pressing Menu the ads scene is up, and the release then leads on to
		// MainMenu.
		Engine.Step(Host.Frame);
		Assert.Equal("ads", SceneName);
		Engine.Release();
		Host.Wait(0.1f);
		Assert.Equal("MainMenu", SceneName);
		Assert.True(Shown("Play"));
	}

	[Fact]
	public void LinksOpenInTheBrowser() {
		Launch();
		Host.Click("Social");
		Host.Click("Store");
		Host.Click("Community");
		// Each link button writes its OpenURL line to the log.
		Assert.Contains("OpenURL: https://social.example/pixelgame", Log);
		Assert.Contains("OpenURL: https://store.example/apps/details?id=com.example.pixelgame", Log);
		Assert.Contains("OpenURL: http://community.example/sharedfiles/filedetails/?id=0", Log);
	}
}
