/*
 * Gives the match tests helpers that read the field and shorten setup, then checks the match scene
 * itself. The checks cover the opening layout, planning minions, the character sheet, wave-by-wave
 * summoning, scoring and pay at turn end, the win at ten points, and the message banner. Helpers
 * read and change Common, TurnManager and the game manager directly, while player actions go
 * through Host clicks and drags. A test can therefore empty the enemy plan or a lane before
 * StartTurn and then let game time run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the match tests share: finding what the field shows, and setting up the parts of a turn a test looks at.
/// </summary>
public abstract class MatchScenario : Scenario {
	/// <summary>
	/// Active scene objects with that name.
	/// </summary>
	protected static List<GameObject> All(string name) {
		List<GameObject> active = new List<GameObject>();
		// Gathers objects under every scene root through Host.Walk and keeps exact name matches.
		// Clones carry their "(Clone)" suffix, so callers pass the full name.
		foreach (GameObject root in Engine.SceneRoots()) Host.Walk(root, active);
		return active.FindAll(go => go.name == name);
	}

	protected static bool Locked(string button) {
		// A card counts as locked when any SpriteRenderer under it shows the UI/Lock sprite.
		// Renderers with no sprite are skipped.
		return Host.Find(button).GetComponentsInChildren<SpriteRenderer>().Any(s => s.sprite != null && s.sprite.name == "UI/Lock");
	}

	/// <summary>
	/// The enemy plans nothing this turn, so only what the test sets up fights.
	/// </summary>
	protected static void ClearEnemyWave() {
		// -1 marks an empty cell; the tests read any other value as a planned minion id.
		foreach (GridElementData cell in Common.enemy.Ai.EnemyGrid) cell.minionID = -1;
	}

	/// <summary>
	/// Removes the lane's obstacles and pick-ups.
	/// </summary>
	protected static void ClearLane(int lane) {
		// Loops over a copy of the lane's list, so the loop holds even if Destroy takes the object
		// out of that list. Minions and other kinds stay.
		foreach (PixelInteractable p in Common.gameManager.interactableInGame[lane].ToArray()) {
			if (p.ObjectType == PixelObjectType.obstacle || p.ObjectType == PixelObjectType.collectible) p.Destroy();
		}
	}

	/// <summary>
	/// A minion summoned by the game, standing at x in its lane.
	/// </summary>
	protected static PixelMinion Spawn(int id, int lane, Owner owner, float x) {
		// The game creates and places the minion. Only its x and y change here: y is set to the
		// lane number and z is kept.
		GameObject go = Common.gameManager.AddMinion(lane, id, owner);
		go.transform.position = new Vector3(x, lane, go.transform.position.z);
		return go.GetComponent<PixelMinionView>().Controller;
	}

	protected static PixelBuilding Tower(Owner owner, int lane) {
		PlayerBase side = owner == Owner.player ? (PlayerBase)Common.player : Common.enemy;
		// Each side has one building per lane, indexed by lane 0 to 3.
		return side.buildings[lane].GetComponent<PixelBuildingView>().controller;
	}

	protected static PixelMinion Summoned(Owner owner, int index) {
		List<GameObject> list = owner == Owner.player ? Common.gameManager.playerMinions : Common.gameManager.enemyMinions;
		// The index follows the order in which that side's minions were added to the list.
		return list[index].GetComponent<PixelMinionView>().Controller;
	}

	/// <summary>
	/// Runs the turn to its end (at most a minute); returns the income it paid.
	/// </summary>
	protected static SummaryData UntilTurnEnds() {
		SummaryData paid = null;
		// paid turns non-null only when TurnEndEvent fires, which ends the loop below at the first
		// turn end.
		TurnManager.Instance.TurnEndEvent += () => paid = TurnManager.Instance.summaryData;
		// Waits at most 600 steps of 0.1 s, so a turn that never ends gives null after one minute
		// of game time.
		for (int i = 0; i < 600 && paid == null; i++) Host.Wait(0.1f);
		return paid;
	}

	/// <summary>
	/// As StartMatch, against an enemy with these minions (as a campaign quest sets them).
	/// </summary>
	protected void StartMatchAgainst(params int[] aiMinions) {
		Host.Click("Play");
		Host.Click("NewGame");
		// The quest minions and a new Enemy are set between NewGame and Start, so the Enemy is
		// built after aiMinions holds the given ids.
		Common.pixelQuest.aiMinions = aiMinions;
		Common.enemy = new Enemy();
		for (int i = 1; i <= 3; i++) Host.Drag("Faction" + i, "Slot" + i);
		Host.Click("Start");
		// One short wait lets the Game scene come up before the test acts, as MissionTests shows.
		Host.Wait(0.1f);
	}
}

public class MatchTests : MatchScenario {
	[Fact]
	public void MatchIsSetUp() {
		Launch();
		StartMatch();
		Assert.StartsWith("Graphics/Flags/Flag0", Host.Find("Point/PlayerFlag").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.StartsWith("Graphics/Flags/Flag0", Host.Find("Point/EnemyFlag").GetComponent<UnityEngine.UI.Image>().sprite.name);
		// Nine cards, three for each of the player's three starting factions.
		Assert.Equal(9, Host.Find("ActionBar").transform.Cast<Transform>().Count());
		Assert.False(Locked("Footman_action"));
		Assert.True(Locked("Archer_action"));
		Assert.True(Locked("Griffin_action"));
		GameObject spellBar = Engine.SceneRoots().Find(go => go.name == "SpellBar");
		// The spell bar exists but stays hidden until a turn starts.
		Assert.False(spellBar.activeSelf);
		Assert.Equal(new[] { "Fortify", "Raise Dead", "Brambles", "Lightning", "Plague", "Heal" },
			spellBar.transform.Cast<Transform>().Select(t => t.name));
		// Eight towers, one per lane on each of the two sides.
		Assert.Equal(8, All("Prefabs/Objects/Tower(Clone)").Count);
		Assert.Equal(8, All("Prefabs/Objects/Tree(Clone)").Count + All("Prefabs/Objects/Brambles(Clone)").Count);
		Assert.Equal(4, All("Gold").Count + All("Mana Crystal").Count);
		int planned = Common.enemy.Ai.EnemyGrid.Cast<GridElementData>().Where(c => c.minionID != -1)
			.Sum(c => MinionIOManager.Instance.GetMinionCost(c.minionID));
		Assert.True(planned > 0);
		// The enemy starts with 40 coin. Whatever it did not spend on its plan stays in Coin, so
		// the two add up to 40.
		Assert.Equal(40, planned + Common.enemy.Coin);
		Assert.Equal("Footman", TextOf("CharacterSheet/Name"));
		Assert.Equal(": 40", TextOf("Coin/Text"));
		Assert.Equal(": 20", TextOf("Mana/Text"));
	}

	[Fact]
	public void PlanningAMinionCostsItsCoinAndShowsOnTheGrid() {
		Launch();
		StartMatch();
		Host.Drag("Footman_action", "Cell_2_0");
		// 40 - 10 = 30, the Footman's cost.
		Assert.Equal(": 30", TextOf("Coin/Text"));
		Assert.Equal("Graphics/UnitPic/Footman", SpriteOf("GridDisplay/Cell_2_0"));
		Assert.True(Host.Find("ActionBar/Footman_action").GetComponent<SpriteRenderer>().enabled);
		// A click with no frame between press and release plays nothing.
		Engine.Press(Host.Find("Footman_action"));
		Engine.Release();
		Host.Wait(0.1f);
		// Coin is still 30, so the bare press and release planned nothing more.
		Assert.Equal(": 30", TextOf("Coin/Text"));
	}

	[Fact]
	public void CharacterSheetShowsButtonsAndMinions() {
		Launch();
		// A model without sounds is preloaded and shows its sheet all the same.
		Engine.RegisterPrefab("Prefabs/Minions/Sprite", () => {
			GameObject model = new GameObject("Sprite");
			model.AddComponent<SpriteRenderer>();
			model.AddComponent<Animation>();
			return model;
		});
		StartMatch();
		// The Footman's sheet shows first, with its single trait.
		Assert.Equal("golddigger", TextOf("CharacterSheet/Traits"));
		Host.Click("Archer_action");
		Assert.Equal("missiledodge,flyingslayer", TextOf("CharacterSheet/Traits"));
		Host.Click("Skeleton_action");
		Assert.Equal("Skeleton", TextOf("CharacterSheet/Name"));
		Assert.Equal("hp: 9", TextOf("CharacterSheet/HP"));
		Host.Click("SheetButton");
		// SheetButton hides the sheet; a second press brings it back for the checks below.
		Assert.Null(Host.Find("CharacterSheet"));
		Host.Click("SheetButton");
		Host.Drag("Sprite_action", "Cell_1_0");
		Host.Click("StartTurn");
		Host.Wait(3.1f);
		// Clicking a summoned minion on the field also opens its sheet.
		Host.Click("MinionGenerator/Sprite");
		Assert.Equal("Sprite", TextOf("CharacterSheet/Name"));
		Assert.Equal("damage: 2", TextOf("CharacterSheet/Damage"));
		Assert.Equal("flying,manadigger", TextOf("CharacterSheet/Traits"));
	}

	[Fact]
	public void TurnSummonsBothSidesWaveByWave() {
		Launch();
		StartMatch();
		Host.Drag("Footman_action", "Cell_2_0");
		Host.Drag("Skeleton_action", "Cell_1_1");
		List<int> enemyLanes = Common.enemy.Ai.EnemyGrid.Cast<GridElementData>()
			.Where(c => c.minionID != -1 && c.col == 0).Select(c => c.row).OrderBy(r => r).ToList();
		Host.Click("StartTurn");
		Assert.Null(Host.Find("StartTurn"));
		Assert.Null(Host.Find("ActionBar"));
		Assert.NotNull(Host.Find("SpellBar/Lightning"));
		// Nothing is out at 2.5 s; by 3.1 s the first wave has been summoned.
		Host.Wait(2.5f);
		Assert.Empty(Common.gameManager.playerMinions);
		Host.Wait(0.6f);
		Assert.Equal("Footman", Summoned(Owner.player, 0).MinionName);
		Assert.Equal(2, Summoned(Owner.player, 0).Lane);
		Assert.Equal(enemyLanes, Common.gameManager.enemyMinions.Select(m => m.GetComponent<PixelMinionView>().Controller.Lane).OrderBy(r => r));
		// Three seconds later the second wave brings the Skeleton from Cell_1_1 into lane 1, which
		// shows cells are named Cell_lane_wave.
		Host.Wait(3);
		Assert.Equal(2, Common.gameManager.playerMinions.Count);
		Assert.Equal("Skeleton", Summoned(Owner.player, 1).MinionName);
		Assert.Equal(1, Summoned(Owner.player, 1).Lane);
	}

	[Fact]
	public void LeavingTheFieldScoresAndTheTurnEndPays() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		ClearLane(2);
		// After 40 damage to the lane-2 enemy tower, the lone Footman leaves the field and scores
		// the 1 : 0 checked below.
		Tower(Owner.enemy, 2).RecieveDamage(40, null);
		Host.Drag("Footman_action", "Cell_2_0");
		Host.Click("StartTurn");
		SummaryData paid = UntilTurnEnds();
		Assert.Equal("1 : 0", TextOf("Point/Text"));
		Assert.Equal(Owner.player, TurnManager.Instance.lanesWin[2]);
		Assert.Equal(5, paid.laneGold);
		// Coin is 40 minus 10 for the Footman, leaving 30, plus whatever the turn paid.
		Assert.Equal(": " + (30 + paid.sumGold), TextOf("Coin/Text"));
		Assert.Equal(": " + (20 + paid.sumMana), TextOf("Mana/Text"));
		Assert.Equal("Turn ended", TextOf("Messenger/Text"));
		Assert.NotNull(Host.Find("StartTurn"));
		// At turn end the plan clears, the Archer unlocks and the Knight stays locked.
		Assert.Null(SpriteOf("Cell_2_0"));
		Assert.False(Locked("Archer_action"));
		Assert.True(Locked("Knight_action"));
	}

	[Fact]
	public void TenPointsWinTheMatch() {
		Launch();
		StartMatch();
		GeneralSettings.SmackTalkEnabled = true;
		ClearEnemyWave();
		ClearLane(2);
		Tower(Owner.enemy, 2).RecieveDamage(40, null);
		// One more point reaches 10 and ends the match.
		Common.player.Score = 9;
		Host.Drag("Footman_action", "Cell_2_0");
		Host.Click("StartTurn");
		for (int i = 0; i < 200 && All("EndScreen(Clone)").Count == 0; i++) Host.Wait(0.1f);
		Assert.Equal("10 : 0", TextOf("Point/Text"));
		Assert.Equal("You win!", TextOf("EndScreen(Clone)/Text"));
		// Winning pays 25 rubies, which are stored under the "coin" key.
		Assert.Equal(25, PlayerPrefs.GetInt("coin"));
		Assert.Equal("Enemy: You got lucky this time!", TextOf("Messenger/Text"));
		string coin = TextOf("Coin/Text");
		Host.Wait(20);
		// Twenty seconds later the coin text is unchanged and StartTurn has not come back.
		Assert.Equal(coin, TextOf("Coin/Text"));
		Assert.Null(Host.Find("StartTurn"));
	}

	[Fact]
	public void BannerShowsForThreeSecondsAndTheEnemyTaunts() {
		Launch();
		StartMatch();
		GeneralSettings.SmackTalkEnabled = true;
		ClearEnemyWave();
		Host.Click("StartTurn");
		Assert.Equal("Turn started", TextOf("Messenger/Text"));
		Assert.NotNull(Host.Find("Messenger/bg"));
		// The banner holds for 3 s: still shown at 2.9 s, and cleared along with its background by
		// 3.1 s.
		Host.Wait(2.9f);
		Assert.Equal("Turn started", TextOf("Messenger/Text"));
		Host.Wait(0.2f);
		Assert.Equal("", TextOf("Messenger/Text"));
		Assert.Null(Host.Find("Messenger/bg"));
		// With smack talk on, an enemy minion's death makes the enemy taunt.
		Spawn(1, 1, Owner.enemy, 8).RecieveDamage(99, null);
		Host.Wait(0.02f);
		Assert.Equal("Enemy: That one was weak anyway.", TextOf("Messenger/Text"));
	}
}
