using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program afresh for each test, as a player would start it: the host's scenes and prefabs in a new engine,
/// a fixed seed, PlayerPrefs in a temporary file, the game's shared state as a new process has it, MainMenu loaded.
/// A test fails when a script's message threw.
/// </summary>
public abstract class Scenario : IDisposable {
	protected readonly List<string> Log = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	/// <summary>
	/// savedPrefs writes what an earlier run would have saved, before the player is loaded.
	/// </summary>
	protected void Launch(Action savedPrefs = null) {
		Host.Setup(1, prefs);
		Engine.Output = Log.Add;
		if (savedPrefs != null) savedPrefs();
		Common.pixelQuest = new PixelQuestData();
		Common.player = new Player();
		Common.enemy = null;
		Common.gameEnded = false;
		Common.IsCampaignMode = false;
		GeneralSettings.IsMute = false;
		GeneralSettings.SmackTalkEnabled = false;
		Host.Start();
	}

	protected static string SceneName {
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}

	protected static string TextOf(string path) {
		GameObject go = Host.Find(path);
		TextMesh mesh = go.GetComponent<TextMesh>();
		return mesh != null ? mesh.text : go.GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>
	/// The name of the sprite the object at the path shows, or null.
	/// </summary>
	protected static string SpriteOf(string path) {
		Sprite sprite = Host.Find(path).GetComponent<SpriteRenderer>().sprite;
		return sprite == null ? null : sprite.name;
	}

	/// <summary>
	/// From the menu: a new game of the given play type with the first three unlocked factions, into the match.
	/// </summary>
	protected void StartMatch(string playButton = "NewGame") {
		Host.Click("Play");
		Host.Click(playButton);
		for (int i = 1; i <= 3; i++) Host.Drag("Faction" + i, "Slot" + i);
		Host.Click("Start");
		Host.Wait(0.1f);
	}

	public void Dispose() {
		File.Delete(prefs);
		Assert.True(Engine.ExceptionCount == 0, "a script threw:\n" + string.Join("\n", Log));
	}
}
