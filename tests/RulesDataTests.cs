/*
 * Checks the data look-ups and player rules that the menus and matches rely on, plus the cases
 * where unlocking or buying is refused. Most tests build Player or Enemy objects directly, so
 * their starting values come straight from PlayerPrefs and Common.pixelQuest.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the menu-side jobs rest on: data look-ups, the player's resources and factions, refusals.
/// </summary>
public class RulesDataTests : Scenario {
	static List<int> Ids(List<Castable> castables) {
		return castables.ConvertAll(c => c.Id);
	}

	[Fact]
	public void LookUpsFindByIdAndFactionName() {
		Launch();
		// Factions 2 and 0 give minions in ascending id order, while faction names come back in
		// the order asked.
		Assert.Equal(new List<int> { 1, 2, 3, 7, 8, 9 }, MinionIOManager.Instance.GetMinionsByFaction(new List<int> { 2, 0 }));
		Assert.Equal(new List<int> { 16, 17, 18 }, MinionIOManager.Instance.GetMinionsByFaction(5));
		Assert.Equal(new List<string> { "nature", "human" }, FactionIOManager.Instance.GetFactionNames(new List<int> { 2, 0 }));

		List<string> names = new List<string> { "demon" };
		// The list overload appends "all" to the caller's list and includes that group's spells in
		// its result.
		Assert.Equal(new List<int> { 4, 7, 8, 9, 10 }, SpellIOManager.Instance.GetSpellByFactionName(names));
		Assert.Equal(new List<string> { "demon", "all" }, names);
		Assert.Equal(5, SpellIOManager.Instance.GetSpellByFactionName("holy"));
		// An unknown name gives -1, and below, an unknown minion id costs 0 and unknown ids give
		// null data.
		Assert.Equal(-1, SpellIOManager.Instance.GetSpellByFactionName("nobody"));

		Assert.Equal(30, MinionIOManager.Instance.GetMinionCost(12));
		Assert.Equal(0, MinionIOManager.Instance.GetMinionCost(19));
		Assert.Null(FactionIOManager.Instance.GetDataByID(6));
		Assert.Null(SpellIOManager.Instance.GetDataByID(11));
	}

	[Fact]
	public void StartingResourcesPerSide() {
		Launch();
		Player player = new Player();
		Assert.Equal(40, player.Coin);
		Assert.Equal(20, player.Mana);
		// The enemy's starting coin and mana are read from Common.pixelQuest, and Reset restores
		// them.
		Common.pixelQuest = new PixelQuestData { enemyStartingGold = 55, enemyStartingMana = 7 };
		Enemy enemy = new Enemy();
		Assert.Equal(55, enemy.Coin);
		Assert.Equal(7, enemy.Mana);
		enemy.Coin = 1;
		enemy.Reset();
		Assert.Equal(55, enemy.Coin);
	}

	[Fact]
	public void ResetKeepsFactionsClearsCastablesAndScore() {
		Launch();
		StartMatch();
		Player player = Common.player;
		Assert.NotEmpty(player.Minions);
		player.Score = 3;
		player.Coin = 5;
		player.Mana = 2;
		// Reset clears score and castables and restores 40 coin and 20 mana, but keeps the chosen
		// factions.
		player.Reset();
		Assert.Equal(0, player.Score);
		Assert.Equal(40, player.Coin);
		Assert.Equal(20, player.Mana);
		Assert.Empty(player.Minions);
		Assert.Empty(player.Spells);
		Assert.Equal(new List<int> { 0, 1, 2 }, player.ChosenFaction);
	}

	[Fact]
	public void PlayerCastablesComeFromItsFactionsPlusAll() {
		Launch();
		Player player = new Player();
		player.ChosenFaction = new List<int> { 1, 3, 5 };
		player.GenerateCastables();
		// Faction f holds minions 3f+1 to 3f+3, so factions 1, 3 and 5 give 4–6, 10–12 and 16–18.
		// The spells are 2, 4 and 6 from those factions plus 7–10 from "all".
		Assert.Equal(new List<int> { 4, 5, 6, 10, 11, 12, 16, 17, 18 }, Ids(player.Minions));
		Assert.Equal(new List<int> { 2, 4, 6, 7, 8, 9, 10 }, Ids(player.Spells));
		Assert.Equal(ActionType.spell, player.Spells[0].Type);
	}

	[Fact]
	public void UnlockFactionIsSavedForTheNextPlayer() {
		Launch();
		Assert.Equal(new List<int> { 0, 1, 2 }, Common.player.UnlockedFaction);
		Common.player.UnlockFaction(4);
		// A second unlock of the same faction stores it only once.
		Common.player.UnlockFaction(4);
		Assert.Equal("0,1,2,4", PlayerPrefs.GetString("UnlockedFactions"));
		Assert.Equal(new List<int> { 0, 1, 2, 4 }, new Player().UnlockedFaction);
		// Unlocked minions follow unlocked factions: 0 to 2 give 1–9, and faction 4 adds 13–15.
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 13, 14, 15 }, Common.player.UnlockedMinion);
	}

	[Fact]
	public void UnlockTerrainRefusedWithTooFewRubies() {
		// 49 rubies is one short of the 50 needed.
		Launch(() => PlayerPrefs.SetInt("coin", 49));
		Host.Click("Missions");
		Host.Click("Forest");
		Host.Click("UnlockQuest");
		Assert.Equal("Not enough coin!", TextOf("Description/Text"));
		Assert.Equal(49, Common.player.Ruby);
		Assert.Equal(0, PlayerPrefs.GetInt("quest_1"));
		Assert.NotNull(Host.Find("Forest/Lock"));
		Assert.NotNull(Host.Find("UnlockQuest"));
	}

	[Fact]
	public void BuyRefusedWithTooFewRubies() {
		Launch(() => PlayerPrefs.SetInt("coin", 99));
		Host.Click("Shop");
		Host.Click("Items/Card(Clone)#5");
		Host.Wait(0.1f);
		Host.Click("Scroll(Clone)/BuyButton");
		// The refusal is written to the log, and rubies, saved factions and the buy button stay as
		// they were.
		Assert.Contains("Not enough coin!", Log);
		Assert.Equal(99, Common.player.Ruby);
		Assert.Equal("99", TextOf("Coins"));
		Assert.Equal("0,1,2", PlayerPrefs.GetString("UnlockedFactions"));
		Assert.NotNull(Host.Find("Scroll(Clone)/BuyButton"));
		Assert.Null(Host.Find("Items/Card(Clone)#5/Sold(Clone)"));
	}

	[Fact]
	public void BuyRefusedForOwnedFaction() {
		Launch(() => PlayerPrefs.SetInt("coin", 150));
		Host.Click("Shop");
		Host.Click("Items/Card(Clone)#2");
		Host.Wait(0.1f);
		// Faction 2 is already owned, so its scroll shows no buy button and a direct UnlockFaction
		// call returns false.
		Assert.Null(Host.Find("Scroll(Clone)/BuyButton"));
		Assert.False(PixelShop.Instance.UnlockFaction());
		Assert.Contains("Already purchased!", Log);
		Assert.Equal(150, Common.player.Ruby);
		Assert.Equal("0,1,2", PlayerPrefs.GetString("UnlockedFactions"));
	}
}
