/*
 * Builds each of the game's scenes and prefabs in code as named object hierarchies, registers them
 * with Engine, and turns typed command lines into simulated clicks, drags, waits and hierarchy
 * printouts. Setup must run before Start: it resets the engine, seeds Random and registers every
 * builder, and Start then loads MainMenu. Execute splits a line into words and hands the rest to
 * Click, Drag, Wait or Show, which advance time only in steps of Frame. Find and Show both walk
 * only active objects. RegisterPrefabs reads the minion and mission JSON and
 * TerrainObjectIOManager during Setup, so that data must load then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using Image = UnityEngine.UI.Image;

/// <summary>
/// Does the part Unity's player does: holds the game's scenes and prefabs (only the objects, names, components and
/// values the scripts look up; all other art is the stand-in engine's blank placeholder), loads MainMenu, and passes
/// the player's mouse and time to the scripts. Paths name active objects as "Parent/Child"; "Name#N" picks the N-th
/// of several with that name.
/// </summary>
public static class Host {
	/// <summary>
	/// Seconds of simulated time per step; Click and Drag each take two steps, so each advances the
	/// game 0.04 s.
	/// </summary>
	public const float Frame = 0.02f;
	/// <summary>
	/// Read once when Host is first used; FactionSelector slots and the Drop child of each terrain
	/// tile are put on this layer.
	/// </summary>
	static readonly int dropLayer = LayerMask.NameToLayer("Drop");

	/// <summary>
	/// Program's read loop checks this before each line and stops once the engine records a quit
	/// request.
	/// </summary>
	public static bool Quit { get { return Engine.QuitRequested; } }

	/// <summary>
	/// A fresh engine with the game's scenes and prefabs; the first scene is loaded by Start.
	/// </summary>
	public static void Setup(int seed, string prefsPath) {
		// Reset comes first so that the seed, prefs path and every registration below go into the
		// fresh engine.
		Engine.Reset();
		// With the same --seed, Unity's Random gives the same sequence of draws, such as the flag
		// and factions the Enemy constructor picks.
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.FilePath = prefsPath;
		// Prefabs are registered before the scenes; the builders for minions, tiles and pick-ups
		// read their JSON or I/O manager data now, not when instantiated.
		RegisterPrefabs();
		// Each scene is a builder method keyed by name; the names must match the strings passed to
		// LoadScene, such as "MainMenu" in AdsStandIn.
		Engine.RegisterScene("MainMenu", MainMenuScene);
		Engine.RegisterScene("FactionSelector", FactionSelectorScene);
		Engine.RegisterScene("MissionSelector", MissionSelectorScene);
		Engine.RegisterScene("Shop", ShopScene);
		Engine.RegisterScene("Game", GameScene);
		Engine.RegisterScene("Tutorials", TutorialsScene);
		Engine.RegisterScene("ads", AdsScene);
	}

	public static void Start() {
		// The single Frame step lets the new scene's scripts run once before the first command is
		// read.
		Engine.LoadScene("MainMenu");
		Engine.Step(Frame);
	}

	#region Commands

	public static void Execute(string line) {
		List<string> words = Split(line);
		// A blank or all-space line does nothing.
		if (words.Count == 0) return;
		switch (words[0]) {
			case "click": Click(words[1]); break;
			case "drag": Drag(words[1], words[2]); break;
			// Invariant culture makes "wait 0.5" parse the same on any system locale.
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			// "show" alone prints every scene root; "show path" prints just that subtree.
			case "show": Show(words.Count > 1 ? words[1] : null); break;
			// Unknown commands are reported on the output rather than thrown.
			default: Engine.Output("unknown command: " + words[0]); break;
		}
	}

	/// <summary>
	/// Press and release fall in separate frames, and the extra step after release lets the click's
	/// effects run before the next command; a path that isn't found prints Find's message and
	/// nothing else happens.
	/// </summary>
	public static void Click(string path) {
		GameObject go = Find(path);
		if (go == null) return;
		Engine.Press(go);
		Engine.Step(Frame);
		Engine.Release();
		Engine.Step(Frame);
	}

	/// <summary>
	/// The pointer is pressed on go and moved to target's screen position in the same frame, then
	/// released over target. Camera.main needs an object tagged MainCamera, which every scene built
	/// here adds through MainCamera.
	/// </summary>
	public static void Drag(string path, string target) {
		GameObject go = Find(path);
		GameObject to = Find(target);
		if (go == null || to == null) return;
		Engine.Press(go);
		Engine.MoveMouse(Camera.main.WorldToScreenPoint(to.transform.position));
		Engine.Step(Frame);
		Engine.Release();
		Engine.Step(Frame);
	}

	public static void Wait(float seconds) {
		// For example, "wait 1" runs one second of game time in 0.02 s steps.
		Engine.Run(seconds, Frame);
	}

	public static void Show(string path) {
		if (path == null) {
			foreach (GameObject root in Engine.SceneRoots()) Print(root, 0);
		} else {
			GameObject go = Find(path);
			if (go != null) Print(go, 0);
		}
	}

	/// <summary>
	/// The active object at the path, or null (and a line saying so).
	/// </summary>
	public static GameObject Find(string path) {
		// Resolves the path one slash-separated segment at a time. The first segment is matched
		// against every active object collected by Walk, so it can name an object at any depth,
		// not just a root; each later segment matches active direct children of the previous
		// matches. For example, "Panel_Settings/Frame/Buttons/Mute" reaches the Mute button that
		// Panel and MenuButton build.
		List<GameObject> current = new List<GameObject>();
		foreach (GameObject root in Engine.SceneRoots()) Walk(root, current);
		bool first = true;
		foreach (string part in path.Split('/')) {
			string name = part;
			int hash = part.LastIndexOf('#');
			// Only a '#' after the first character splits off an index; "#2" alone is taken as a
			// name.
			if (hash > 0) name = part.Substring(0, hash);
			List<GameObject> next = new List<GameObject>();
			foreach (GameObject go in current) {
				// Walk already skipped inactive objects, so the first segment needs only the name
				// test.
				if (first) {
					if (go.name == name) next.Add(go);
				} else {
					foreach (Transform child in go.transform) {
						if (child.gameObject.activeInHierarchy && child.name == name) next.Add(child.gameObject);
					}
				}
			}
			if (hash > 0) {
				// N counts from 1. With three matches, "Text#2" keeps the second in hierarchy
				// order, while "#0" or "#4" leaves no match and the path reports as not found.
				int index = int.Parse(part.Substring(hash + 1)) - 1;
				next = index >= 0 && index < next.Count ? new List<GameObject> { next[index] } : new List<GameObject>();
			}
			current = next;
			first = false;
		}
		if (current.Count == 0) {
			Engine.Output("no active object: " + path);
			return null;
		}
		// When several objects match and no index was given, the first in hierarchy order wins.
		return current[0];
	}

	/// <summary>
	/// Adds go and its descendants that are active, in hierarchy order.
	/// </summary>
	public static void Walk(GameObject go, List<GameObject> all) {
		// An inactive object ends the walk down its branch, so none of its children are added.
		if (!go.activeInHierarchy) return;
		all.Add(go);
		foreach (Transform child in go.transform) Walk(child.gameObject, all);
	}

	/// <summary>
	/// Writes one line per active object, indented two spaces per depth level: the name, then any
	/// non-empty TextMesh or UI Text in quotes, then sprite names in brackets. A SpriteRenderer
	/// counts only while it is enabled, an Image whenever it has a sprite.
	/// </summary>
	static void Print(GameObject go, int depth) {
		if (!go.activeInHierarchy) return;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null && !string.IsNullOrEmpty(mesh.text)) line.Append(" \"").Append(OneLine(mesh.text)).Append('"');
		Text text = go.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) line.Append(" \"").Append(OneLine(text.text)).Append('"');
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.enabled && sprite.sprite != null) line.Append(" [").Append(sprite.sprite.name).Append(']');
		Image image = go.GetComponent<Image>();
		if (image != null && image.sprite != null) line.Append(" [").Append(image.sprite.name).Append(']');
		Engine.Output(line.ToString());
		foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
	}

	static string OneLine(string s) {
		// Carriage returns are dropped and newlines written as a literal \n, so every object stays
		// on one output line.
		return s.Replace("\r", "").Replace("\n", "\\n");
	}

	/// <summary>
	/// Words split at spaces; a word in double quotes may hold spaces.
	/// </summary>
	static List<string> Split(string line) {
		// Quotes only toggle quoting and are not kept. For example, drag Faction1 "Slot 1" gives
		// the three words drag, Faction1 and Slot 1. Runs of spaces outside quotes produce no
		// empty words.
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line.Trim()) {
			// A quote marks a word as started, so "" on its own yields an empty word.
			if (c == '"') { quoted = !quoted; any = true; continue; }
			if (c == ' ' && !quoted) {
				if (any) words.Add(word.ToString());
				word.Clear();
				any = false;
				continue;
			}
			word.Append(c);
			any = true;
		}
		// Adds the last word; an unclosed quote keeps the rest of the line, spaces included, as
		// one word.
		if (any) words.Add(word.ToString());
		return words;
	}

	#endregion

	#region Building blocks

	static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so (x, y, z) is measured from the parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Clickable(string name, GameObject parent, float x, float y, float z) {
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static TextMesh Label(GameObject parent, string text) {
		// Every label is a child named "Text", placed 0.1 in front of its parent.
		TextMesh mesh = Obj("Text", parent, 0, 0, -0.1f).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject UIText(string name, GameObject parent, string text) {
		GameObject go = Obj(name, parent, 0, 0, 0);
		go.AddComponent<Text>().text = text;
		return go;
	}

	static SpriteRenderer Sprite(string name, GameObject parent, float x, float y) {
		return Obj(name, parent, x, y, -0.1f).AddComponent<SpriteRenderer>();
	}

	static GameObject MenuButton(string name, MainButtons.ButtonType type, GameObject parent, float x, float y, string label) {
		// Buttons sit at z -1, in front of scene objects at z 0; the camera is at z -10.
		GameObject go = Clickable(name, parent, x, y, -1);
		go.AddComponent<MainButtons>().type = type;
		Label(go, label);
		return go;
	}

	static void MainCamera() {
		GameObject camera = Obj("Main Camera", null, 0, 0, -10);
		// Camera.main returns the first enabled camera tagged MainCamera, which Drag relies on.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}

	/// <summary>
	/// A popup: the panel, a frame and a button row, so that its Close button sits three levels below the panel.
	/// </summary>
	static GameObject Panel(string name, float x, out GameObject buttons) {
		// Each popup sits at z -2, and its buttons lie at Name/Frame/Buttons/ButtonName.
		GameObject panel = Obj(name, null, x, 0, -2);
		buttons = Obj("Buttons", Obj("Frame", panel, 0, 0, 0), 0, -2, 0);
		MenuButton("Close", MainButtons.ButtonType.ClosePopUp, buttons, 3, 4, "X");
		return panel;
	}

	static JSONNode Data(string path) {
		// Loads the TextAsset at that Resources path and parses it with SimpleJSON.
		return JSON.Parse(((TextAsset)Resources.Load(path)).text);
	}

	#endregion

	#region Scenes

	static void MainMenuScene() {
		MainCamera();
		GameObject menu = Obj("MainMenu", null, 0, 4, 0);
		menu.AddComponent<MainMenu>().ruby = UIText("Ruby", menu, "");
		MenuButton("Play", MainButtons.ButtonType.GameSelection, null, 0, 2, "Play");
		MenuButton("Missions", MainButtons.ButtonType.Mission, null, 0, 1, "Missions");
		MenuButton("Shop", MainButtons.ButtonType.shop, null, 0, 0, "Shop");
		MenuButton("Tutorial", MainButtons.ButtonType.tutorial, null, 0, -1, "Tutorial");
		MenuButton("Settings", MainButtons.ButtonType.settings, null, 0, -2, "Settings");
		MenuButton("Credits", MainButtons.ButtonType.credits, null, 0, -3, "Credits");
		MenuButton("Exit", MainButtons.ButtonType.exit, null, 0, -4, "Exit");
		MenuButton("Menu", MainButtons.ButtonType.menu, null, -6, -4, "Menu");
		MenuButton("Social", MainButtons.ButtonType.facebuke, null, 6, -4, "Social");
		MenuButton("Store", MainButtons.ButtonType.appstore, null, 7, -4, "Store");
		MenuButton("Community", MainButtons.ButtonType.greenlight, null, 8, -4, "Community");
		// The dialog box starts inactive; the Dialog button holds the reference to it.
		GameObject dialog = Obj("DialogBox", null, 6, 2, -2);
		Label(dialog, "Enjoying the game? Tell your friends!");
		dialog.SetActive(false);
		MenuButton("Dialog", MainButtons.ButtonType.dialog, null, 6, 0, "?").GetComponent<MainButtons>().dialog = dialog;

		GameObject buttons;
		// Each Panel call overwrites buttons with its own row, so the buttons added next land in
		// that panel.
		Panel("Panel_newgameType", 0, out buttons);
		MenuButton("NewGame", MainButtons.ButtonType.newgame, buttons, 0, 2, "New game");
		MenuButton("Endless", MainButtons.ButtonType.endless, buttons, 0, 1, "Endless");
		MenuButton("TreeOfLife", MainButtons.ButtonType.treeoflife, buttons, 0, 0, "Tree of life");

		GameObject settings = Panel("Panel_Settings", 0, out buttons);
		SettingMenu settingMenu = settings.AddComponent<SettingMenu>();
		// Mute and SmackTalk get empty labels, and SettingMenu is handed both buttons.
		settingMenu.muteButton = MenuButton("Mute", MainButtons.ButtonType.mute, buttons, 0, 2, "");
		settingMenu.SmackTalkButton = MenuButton("SmackTalk", MainButtons.ButtonType.smackTalkSetting, buttons, 0, 1, "");

		Label(Panel("Panel_Credits", 0, out buttons), "Made by the lane-battle team");
	}

	static void FactionSelectorScene() {
		MainCamera();
		UIText("Text", Obj("DescBG", Obj("Canvas", null, 0, 0, 0), 0, -4, 0), "Drag three factions in the slots above to play with them");
		GameObject[] factionButtons = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Slots sit at x -3, 0 and 3, with their faction buttons below them at y -1 and z -1.
			GameObject slot = Clickable("Slot" + (i + 1), null, -3 + 3 * i, 2, 0);
			slot.layer = dropLayer;
			Sprite("Image", slot, 0, 0);
			GameObject button = Clickable("Faction" + (i + 1), null, -3 + 3 * i, -1, -1);
			button.AddComponent<SpriteRenderer>();
			button.AddComponent<FactionButton>();
			Sprite("Image", button, 0, 0);
			factionButtons[i] = button;
		}
		GameObject start = Clickable("Start", null, 0, -3, -1);
		start.AddComponent<StartGame>();
		Label(start, "Start");
		// Start begins inactive; FactionSelection keeps the reference to it.
		start.SetActive(false);
		FactionSelection selection = Obj("FactionSelection", null, 0, 0, 0).AddComponent<FactionSelection>();
		selection.factionButtons = factionButtons;
		selection.startButton = start;
		GameObject prev = Clickable("Prev", null, -6, -1, -1);
		prev.AddComponent<PrevNextFactionSelect>().buttonType = PrevNextFactionSelect.ButtonTypeSFaction.prev;
		Label(prev, "<");
		GameObject next = Clickable("Next", null, 6, -1, -1);
		next.AddComponent<PrevNextFactionSelect>().buttonType = PrevNextFactionSelect.ButtonTypeSFaction.next;
		Label(next, ">");
		MenuButton("Menu", MainButtons.ButtonType.menu, null, -6, -4, "Menu");
	}

	static void MissionSelectorScene() {
		MainCamera();
		GameObject description = Obj("Description", null, 0, 4, 0);
		Obj("Text", description, 0, 0, 0).AddComponent<TextMesh>();
		// Quest minions come from faction (2t + q) mod this count. With three factions, the first
		// terrain's quests use factions 1 and 2, and the second terrain's use 0 and 1.
		int factions = FactionIOManager.Instance.DataCount;
		int t = 0;
		// One clickable object per TerrainType value, 4 units apart from x -6, each named after
		// its value.
		foreach (TerrainType terrainType in Enum.GetValues(typeof(TerrainType))) {
			GameObject terrain = Clickable(terrainType.ToString(), null, -6 + 4 * t, 0, 0);
			terrain.AddComponent<MissionMapElement>().terrainType = terrainType;
			Sprite("Lock", terrain, 0, 0);
			for (int q = 1; q <= 2; q++) {
				GameObject questGO = Obj("Quest" + q, terrain, -1 + 2 * (q - 1), 1, -1);
				questGO.AddComponent<MeshRenderer>();
				// The quest's collider starts disabled.
				questGO.AddComponent<BoxCollider>().enabled = false;
				Quest quest = questGO.AddComponent<Quest>();
				quest.questID = q;
				quest.minionsToPlay = MinionIOManager.Instance.GetMinionsByFaction((2 * t + q) % factions).ToArray();
				quest.selectEffect = Resources.Load<GameObject>("Graphics/Effects/Mission_selectEffect");
				quest.completedImage = Resources.Load<Texture>("Graphics/Missions/QuestCompleted");
				quest.questSettings = new PixelQuestData();
				// Quest 1 gets a field 12 tiles wide, quest 2 a field 14 wide; the mission text
				// quotes that width.
				quest.questSettings.fieldWidth = 10 + 2 * q;
				quest.questSettings.missionText = terrainType + " quest " + q + ": win on a field " + quest.questSettings.fieldWidth + " tiles wide!";
			}
			t++;
		}
		GameObject start = Clickable("StartQuest", null, 6, -3, -1);
		start.AddComponent<StartQuest>();
		Label(start, "Start quest");
		GameObject unlock = Clickable("UnlockQuest", null, 6, -4, -1);
		unlock.AddComponent<UnlockQuest>().unlockEffect = Resources.Load<GameObject>("Graphics/Effects/UnlockEffect");
		Label(unlock, "Unlock (50 rubies)");
		MenuButton("Menu", MainButtons.ButtonType.menu, null, -6, -4, "Menu");
	}

	static void ShopScene() {
		MainCamera();
		GameObject items = Obj("Items", null, -1, 1, 0);
		// The render rig sits at x 20, away from the shop items.
		GameObject rig = Obj("RenderToTexture", null, 20, 0, 0);
		PixelShopRenderToTexture render = rig.AddComponent<PixelShopRenderToTexture>();
		render.factionName = Obj("FactionName", rig, 0, 2, 0).AddComponent<TextMesh>();
		render.spell = Sprite("Spell", rig, 0, -2);
		// Each label child is renamed "Name" after Label names it "Text".
		Label(render.spell.gameObject, "").gameObject.name = "Name";
		for (int i = 0; i < 3; i++) {
			render.minions[i] = Sprite("Minion" + (i + 1), rig, -2 + 2 * i, 0);
			Label(render.minions[i].gameObject, "").gameObject.name = "Name";
		}
		GameObject coins = Obj("Coins", null, 6, 4, 0);
		PixelShop shop = Obj("PixelShop", null, 0, 0, 0).AddComponent<PixelShop>();
		shop.scrollPrefab = Resources.Load<GameObject>("Prefabs/Shop/Scroll");
		shop.slot = Resources.Load<GameObject>("Prefabs/Shop/Card");
		shop.soldEffect = Resources.Load<GameObject>("Prefabs/Shop/SoldEffect");
		shop.itemHolder = items;
		shop.renderToTexture = render;
		shop.coin = coins.AddComponent<TextMesh>();
		MenuButton("Menu", MainButtons.ButtonType.menu, null, -6, -4, "Menu");
	}

	/// <summary>
	/// TurnManager, GameManager, PixelTerrain and GridDisplay are made first, so they wake in that order.
	/// </summary>
	static void GameScene() {
		TurnManager turnManager = Obj("TurnManager", null, 0, 0, 0).AddComponent<TurnManager>();
		GameManager gameManager = Obj("GameManager", null, 0, 0, 0).AddComponent<GameManager>();
		Obj("PixelTerrain", null, 0, 0, 0).AddComponent<PixelTerrain>();
		GameObject grid = Obj("GridDisplay", null, 0, -6, 0);
		grid.tag = "grid";
		grid.AddComponent<GridDisplay>();
		MainCamera();

		// Both bars share one position, at z -5.
		turnManager.actionBar = Obj("ActionBar", null, -4, -6, -5);
		turnManager.spellBar = Obj("SpellBar", null, -4, -6, -5);
		Obj("MinionGenerator", null, 0, 0, 0);
		// Behind the camera, out of view; a minion model cloned from a preloaded one starts at its minion (x, y).
		Obj("MinionTemp", null, 0, 0, -20);

		GameObject point = Obj("Point", null, 0, 5, 0);
		Obj("PlayerFlag", point, -2, 0, 0).AddComponent<Image>();
		Obj("EnemyFlag", point, 2, 0, 0).AddComponent<Image>();
		// The score text under Point starts at "0 : 0"; Coin/Text and Mana/Text start empty.
		UIText("Text", point, "0 : 0");
		UIText("Text", Obj("Coin", null, -8, 5, 0), "");
		UIText("Text", Obj("Mana", null, -6, 5, 0), "");

		GameObject sheet = Obj("CharacterSheet", null, -8, 0, -2);
		CharacterSheet characterSheet = sheet.AddComponent<CharacterSheet>();
		characterSheet.image = Obj("Image", sheet, 0, 2, 0);
		characterSheet.image.AddComponent<Image>();
		characterSheet.minionname = UIText("Name", sheet, "");
		characterSheet.description = UIText("Description", sheet, "");
		characterSheet.hp = UIText("HP", sheet, "");
		characterSheet.atkSpeed = UIText("AtkSpeed", sheet, "");
		characterSheet.damage = UIText("Damage", sheet, "");
		characterSheet.type = UIText("Type", sheet, "");
		characterSheet.traits = UIText("Traits", sheet, "");
		GameObject sheetButton = Clickable("SheetButton", null, -8, 4, -5);
		// SheetButton holds the CharacterSheet object it shows.
		sheetButton.AddComponent<ShowCharacterSheet>().characterSheet = sheet;
		Label(sheetButton, "Character sheet");

		// GameManager gets the sheet, the summon effect and both scroll sprites from Resources.
		gameManager.characterSheet = characterSheet;
		gameManager.summonEffect = Resources.Load<GameObject>("Graphics/Effects/SummonEffect");
		gameManager.minionScroll = Resources.Load<Sprite>("UI/MinionScroll");
		gameManager.spellScroll = Resources.Load<Sprite>("UI/SpellScroll");

		GameObject startTurn = Clickable("StartTurn", null, 8, -6, -5);
		startTurn.AddComponent<StartTurn>();
		Label(startTurn, "Start turn");
		GameObject messenger = Obj("Messenger", null, 0, 6, -1);
		messenger.AddComponent<Messenger>();
		UIText("Text", messenger, "");
		// The background sits 0.1 behind the messenger text.
		Obj("bg", messenger, 0, 0, 0.1f).AddComponent<SpriteRenderer>();
		MenuButton("Menu", MainButtons.ButtonType.menu, null, 8, 5, "Menu");
	}

	static void TutorialsScene() {
		MainCamera();
		Label(Obj("Tutorial", null, 0, 2, 0), "Drag minions onto the grid, start the turn, cast spells on the field.");
		MenuButton("Menu", MainButtons.ButtonType.menu, null, -6, -4, "Menu");
	}

	static void AdsScene() {
		MainCamera();
		// AdsStandIn loads MainMenu as soon as it starts.
		Obj("Ads", null, 0, 0, 0).AddComponent<AdsStandIn>();
	}

	#endregion

	#region Prefabs

	static void RegisterPrefabs() {
		// Each prefab is registered under its Resources path as a builder that returns the root
		// object.
		Engine.RegisterPrefab("Prefabs/MenuMusic", () => {
			GameObject music = new GameObject("MenuMusic");
			music.AddComponent<AudioSource>();
			music.AddComponent<MenuMusic>();
			return music;
		});
		Engine.RegisterPrefab("Prefabs/UI/ActionButton", () => {
			GameObject button = new GameObject("ActionButton");
			button.AddComponent<SpriteRenderer>();
			button.AddComponent<BoxCollider>();
			button.AddComponent<PixelAction>();
			// ActionButton children: Text with an Icon under it, then Image, then Shadow.
			GameObject text = Obj("Text", button, 0, -0.4f, -0.1f);
			text.AddComponent<TextMesh>();
			Sprite("Icon", text, 0.3f, 0);
			Sprite("Image", button, 0, 0);
			// Sprite places its object at z -0.1; Shadow is moved to z 0.1, behind the button.
			Sprite("Shadow", button, 0, 0).transform.localPosition = new Vector3(0, 0, 0.1f);
			return button;
		});
		Engine.RegisterPrefab("Prefabs/Minion/hpBar", () => {
			GameObject bar = new GameObject("hpBar");
			// The bar is a thin strip three units wide.
			Sprite("hp_actual", bar, 0, 0).transform.localScale = new Vector3(3, 0.2f, 1);
			return bar;
		});
		Engine.RegisterPrefab("Graphics/Effects/DeathEffect_Prefab", () => {
			GameObject corpse = new GameObject("Corpse");
			corpse.AddComponent<DeadMinion>();
			return corpse;
		});
		// foreach gives each iteration its own end variable, so each lambda keeps its own screen
		// name and title.
		foreach (string end in new string[] { "EndScreen", "EndScreenLose" }) {
			string title = end == "EndScreen" ? "You win!" : "You lose!";
			Engine.RegisterPrefab("Prefabs/UI/" + end, () => {
				GameObject screen = Obj(end, null, 0, 0, -7);
				Label(screen, title);
				MenuButton("Menu", MainButtons.ButtonType.menu, screen, 0, -2, "Menu");
				return screen;
			});
		}

		JSONNode minions = Data("Data/minions");
		for (int i = 0; i < minions.Count; i++) {
			JSONNode minion = minions[i];
			// minion is declared inside the loop, so each builder keeps its own entry. The prefab
			// path comes from "model", the object name from "name" and the sprite from
			// "buttonImage".
			Engine.RegisterPrefab("Prefabs/" + minion["model"], () => {
				GameObject model = new GameObject(minion["name"]);
				model.AddComponent<MinionSounds>();
				model.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/UnitPic/" + minion["buttonImage"]);
				Animation animation = model.AddComponent<Animation>();
				foreach (string clip in new string[] { "idle", "move", "attack" }) {
					// Three empty clips named idle, move and attack.
					animation.AddClip(new AnimationClip(), clip);
				}
				return model;
			});
		}
		JSONNode missions = Data("Data/Missions");
		for (int i = 0; i < missions.Count; i++) {
			// Declared inside the loop, so each tile builder keeps its own name.
			string tileName = missions[i]["tilePrefabs"];
			Engine.RegisterPrefab("Prefabs/Terrain/" + tileName, () => {
				GameObject tile = new GameObject(tileName);
				tile.tag = "terrain";
				tile.AddComponent<Tile>();
				tile.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/Terrain/" + tileName);
				// The Drop child is on the drop layer and carries a collider.
				GameObject drop = Obj("Drop", tile, 0, 0, 0);
				drop.layer = dropLayer;
				drop.AddComponent<BoxCollider>();
				return tile;
			});
		}
		// Builds prefabs for the TerrainObjectIOManager entries with IDs 3 and 4, named by their
		// "prefab" field.
		foreach (int pickUp in new int[] { 3, 4 }) {
			string prefab = TerrainObjectIOManager.Instance.GetDataByID(pickUp)["prefab"];
			Engine.RegisterPrefab("Prefabs/Objects/" + prefab, () => {
				GameObject item = new GameObject(prefab);
				// Each has an "Object" child with an empty clip named Appear.
				Obj("Object", item, 0, 0, 0).AddComponent<Animation>().AddClip(new AnimationClip(), "Appear");
				return item;
			});
		}

		Engine.RegisterPrefab("Prefabs/Shop/Card", () => {
			GameObject card = new GameObject("Card");
			card.AddComponent<BoxCollider>();
			// The card holds references to its image and name objects.
			PixelShopItem item = card.AddComponent<PixelShopItem>();
			item.imageGO = Sprite("Image", card, 0, 0).gameObject;
			item.factionNameGO = Obj("Name", card, 0, -0.3f, -0.1f);
			item.factionNameGO.AddComponent<TextMesh>();
			return card;
		});
		Engine.RegisterPrefab("Prefabs/Shop/SoldEffect", () => {
			GameObject sold = new GameObject("Sold");
			Label(sold, "Sold");
			return sold;
		});
		Engine.RegisterPrefab("Prefabs/Shop/Scroll", () => {
			GameObject scroll = new GameObject("Scroll");
			scroll.AddComponent<BoxCollider>();
			scroll.AddComponent<PixelShopScroll>();
			AnimationClip close = new AnimationClip();
			// The Close clip has a length of half a second.
			close.length = 0.5f;
			scroll.AddComponent<Animation>().AddClip(close, "Close");
			GameObject buy = Clickable("BuyButton", scroll, 0, -2, -0.5f);
			buy.AddComponent<PixelShopBuy>();
			Label(buy, "Buy (100 rubies)");
			// BurnAwayEffect begins inactive.
			Obj("BurnAwayEffect", scroll, 0, 0, -0.2f).SetActive(false);
			return scroll;
		});
	}

	#endregion
}
