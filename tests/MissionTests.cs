/*
 * Drives the mission selector: choosing a terrain, unlocking one with rubies, and starting a
 * quest. Progress and rubies are kept in PlayerPrefs and read again when the scene opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 9-11: the mission selector.
/// </summary>
public class MissionTests : Scenario {
	const string Description = "Description/Text";

	[Fact]
	public void SelectTerrainGrowsAndShowsArrowsOrUnlockPrompt() {
		Launch();
		Host.Click("Missions");
		Assert.Equal("Select a terrain!", TextOf(Description));
		Host.Click("Mountain");
		Host.Wait(0.5f);
		Assert.Equal("Select a tower!", TextOf(Description));
		Assert.NotNull(Host.Find("Mountain/Quest1/Arrow"));
		Assert.NotNull(Host.Find("Mountain/Quest2/Arrow"));
		// The chosen terrain grows to scale 1.5 and shows the arrows of its quests.
		Assert.Equal(1.5f, Host.Find("Mountain").transform.localScale.x, 3);

		Host.Click("Forest");
		Host.Wait(0.5f);
		// Choosing another terrain returns the previous one to scale 1 and hides its arrows.
		// Locked Forest shows the 50-ruby prompt and the UnlockQuest button.
		Assert.Equal(" You need 50 ruby \r\n to unlock this \r\n territory!", TextOf(Description));
		Assert.NotNull(Host.Find("UnlockQuest"));
		Assert.Null(Host.Find("Forest/Quest1/Arrow"));
		Assert.Null(Host.Find("Mountain/Quest1/Arrow"));
		Assert.Equal(1f, Host.Find("Mountain").transform.localScale.x, 3);
		Assert.Equal(1.5f, Host.Find("Forest").transform.localScale.x, 3);
	}

	[Fact]
	public void UnlockTerrainForFiftyRubies() {
		Launch(() => PlayerPrefs.SetInt("coin", 60));
		Host.Click("Missions");
		Host.Click("Forest");
		Host.Click("UnlockQuest");
		// 60 - 50 = 10 rubies, written back to "coin". quest_1 set to 1 marks Forest as unlocked.
		Assert.Equal(10, Common.player.Ruby);
		Assert.Equal(10, PlayerPrefs.GetInt("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("quest_1"));
		Assert.Null(Host.Find("Forest/Lock"));
		Assert.Null(Host.Find("UnlockQuest"));
		Assert.NotNull(Host.Find("Forest/Quest1/Arrow"));
		Assert.Equal("Select a tower!", TextOf(Description));

		Host.Click("Menu");
		Host.Click("Missions");
		// After leaving and reopening the selector, Forest stays unlocked and Desert stays locked.
		Assert.Null(Host.Find("Forest/Lock"));
		Assert.NotNull(Host.Find("Desert/Lock"));
	}

	[Fact]
	public void PickQuestAndStartCampaignMatch() {
		// Quest_0_1 marks quest 1 of Mountain as done, so only Quest1 gets a texture.
		Launch(() => PlayerPrefs.SetInt("Quest_0_1", 1));
		Host.Click("Missions");
		Host.Wait(0.1f);
		Assert.NotNull(Host.Find("Mountain/Quest1").GetComponent<MeshRenderer>().material.mainTexture);
		Assert.Null(Host.Find("Mountain/Quest2").GetComponent<MeshRenderer>().material.mainTexture);

		Host.Click("Mountain");
		Host.Click("Mountain/Quest2");
		Assert.Equal("Mountain quest 2: win on a field 14 tiles wide!", TextOf(Description));
		Host.Click("StartQuest");
		Assert.Equal("FactionSelector", SceneName);
		Assert.True(Common.IsCampaignMode);
		// The selected quest number goes to Common.pixelQuest along with campaign mode.
		Assert.Equal(2, Common.pixelQuest.questID);

		for (int i = 1; i <= 3; i++) Host.Drag("Faction" + i, "Slot" + i);
		Host.Click("Start");
		Host.Wait(0.1f);
		Assert.Equal("Game", SceneName);
		Assert.NotNull(Host.Find("PixelTerrain/Tile_13_0"));
		// A width of 14 gives tiles 0 to 13.
		Assert.Null(Host.Find("PixelTerrain/Tile_14_0"));
		// The enemy's minions come from the quest.
		Assert.Equal(new List<int> { 7, 8, 9 }, Common.enemy.Minions.ConvertAll(c => c.Id));
	}
}
