/*
 * Opens the shop from the menu with seeded coins and checks the card list, the faction scroll and
 * buying, including the timed close and burn animations.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12-14: the shop. Card N is faction N - 1.
/// </summary>
public class ShopTests : Scenario {
	[Fact]
	public void ShopShowsEveryFactionOwnedOnesSold() {
		Launch(() => PlayerPrefs.SetInt("coin", 150));
		Host.Click("Shop");
		Assert.Equal("150", TextOf("Coins"));
		// With no saved unlocks, factions 0 to 2 are owned, so cards 1 to 3 carry Sold, and there
		// are six cards with no seventh.
		Assert.Null(Host.Find("Items/Card(Clone)#7"));
		for (int n = 1; n <= 6; n++) {
			Assert.Equal((string)FactionIOManager.Instance.GetDataByID(n - 1)["name"], TextOf("Items/Card(Clone)#" + n + "/Name"));
			Assert.Equal(n <= 3, Host.Find("Items/Card(Clone)#" + n).transform.Find("Sold(Clone)") != null);
		}
	}

	[Fact]
	public void ScrollOpensReplacesAndCloses() {
		Launch();
		Host.Click("Shop");
		Host.Click("Items/Card(Clone)#4");
		Host.Wait(0.1f);
		Assert.Equal("Demon", TextOf("RenderToTexture/FactionName"));
		Assert.Equal("Imp", TextOf("RenderToTexture/Minion1/Name"));
		Assert.Equal("Hellhound", TextOf("RenderToTexture/Minion2/Name"));
		Assert.Equal("Infernal", TextOf("RenderToTexture/Minion3/Name"));
		Assert.Equal("Hellfire", TextOf("RenderToTexture/Spell/Name"));
		GameObject first = Host.Find("Scroll(Clone)");
		Assert.NotNull(Host.Find("Scroll(Clone)/BuyButton"));

		Host.Click("Items/Card(Clone)#1");
		// Clicking another card first plays Close on the open scroll, and after the wait a single
		// new scroll shows the new faction.
		Assert.Equal("Close", first.GetComponent<Animation>().LastPlayed);
		Host.Wait(1.5f);
		Assert.Equal("Human", TextOf("RenderToTexture/FactionName"));
		Assert.Single(Engine.SceneRoots().FindAll(go => go.name == "Scroll(Clone)"));
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// detect.
		Assert.True(first == null);
		// Card 1 is owned, so its scroll has no buy button.
		Assert.Null(Host.Find("Scroll(Clone)/BuyButton"));

		Host.Click("Scroll(Clone)");
		Host.Wait(1f);
		Assert.Null(Host.Find("Scroll(Clone)"));
	}

	[Fact]
	public void BuyFactionForHundredRubies() {
		Launch(() => PlayerPrefs.SetInt("coin", 150));
		Host.Click("Shop");
		Host.Click("Items/Card(Clone)#4");
		Host.Wait(0.1f);
		Host.Click("Scroll(Clone)/BuyButton");
		Assert.Equal("0,1,2,3", PlayerPrefs.GetString("UnlockedFactions"));
		// Buying costs 100: 150 coins leave 50, which is saved and shown, and faction 3 joins the
		// unlocked list.
		Assert.Equal(50, PlayerPrefs.GetInt("coin"));
		Assert.Equal("50", TextOf("Coins"));
		Assert.NotNull(Host.Find("BurningScroll/BurnAwayEffect"));
		Assert.Null(Host.Find("BurningScroll/BuyButton"));
		Assert.NotNull(Host.Find("Items/Card(Clone)#4/Sold(Clone)"));
		Host.Wait(5.1f);
		Assert.Null(Host.Find("BurningScroll"));
	}
}
