/*
 * Drives the faction selector with clicks and drags as a player would, checking sprites,
 * description text, the Start button and the faction list the player ends up with.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 7-8: the faction selector.
/// </summary>
public class SelectorTests : Scenario {
	[Fact]
	public void PickThreeFactionsAcrossPages() {
		// Four unlocked factions make a second page, and Next shows faction 3, Demon, as its first
		// card.
		Launch(() => PlayerPrefs.SetString("UnlockedFactions", "0,1,2,3"));
		Host.Click("Play");
		Host.Click("NewGame");
		Assert.Equal("Graphics/Factions/Human", SpriteOf("Faction1/Image"));
		Host.Drag("Faction1", "Slot1");
		Assert.Equal("Graphics/Factions/Human", SpriteOf("Slot1/Image"));
		Host.Click("Faction2");
		Assert.Equal((string)FactionIOManager.Instance.GetDataByID(1)["description"], TextOf("Canvas/DescBG/Text"));

		Host.Click("Next");
		Assert.Equal("Graphics/Factions/Demon", SpriteOf("Faction1/Image"));
		Host.Drag("Faction1", "Slot2");
		Assert.Equal("Graphics/Factions/Demon", SpriteOf("Slot2/Image"));
		// Start stays hidden while any of the three slots is empty.
		Assert.Null(Host.Find("Start"));

		Host.Click("Prev");
		Assert.Equal("Graphics/Factions/Human", SpriteOf("Faction1/Image"));
		Host.Drag("Faction2", "Slot3");
		Assert.NotNull(Host.Find("Start"));
		// The list follows slot order, not pick order: slot 1 holds 0, slot 2 holds 3 from page
		// two, and slot 3 holds 1.
		Assert.Equal(new List<int> { 0, 3, 1 }, Common.player.ChosenFaction);
	}

	[Fact]
	public void StartButtonOpensTheMatch() {
		Launch();
		StartMatch();
		Assert.Equal("Game", SceneName);
		Assert.Equal(new List<int> { 0, 1, 2 }, Common.player.ChosenFaction);
		Assert.NotNull(Host.Find("ActionBar/Footman_action"));
	}
}
