/*
 * Checks game rules by placing minions directly with Spawn and calling damage, spells and score
 * setters, instead of waiting for whole turns. Rules covered are lane ownership, match end in
 * normal, campaign and endless play, turn-end pay, each spell, hit and death traits, obstacles,
 * enemy planning, taunt timing and refused plays. Tests that use minions outside the player's
 * factions start the match with StartMatchAgainst, so the enemy owns those minions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesGameTests : MatchScenario {
	/// <summary>
	/// Ids 10–18 are the minions of factions 3 to 5.
	/// </summary>
	static readonly int[] everyOtherMinion = { 10, 11, 12, 13, 14, 15, 16, 17, 18 };

	[Fact]
	public void LaneGoesToTheLastMinionOrTheOnlySurvivors() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		// The array is read live, so each assert sees the lane's owner right after the deaths
		// before it.
		Owner[] lanes = TurnManager.Instance.lanesWin;
		Spawn(4, 0, Owner.enemy, 8).RecieveDamage(99, null);
		// Lane 0: a lone enemy minion dies, so the lane goes to the enemy.
		Assert.Equal(Owner.enemy, lanes[0]);
		Spawn(4, 1, Owner.player, 8);
		Spawn(4, 1, Owner.enemy, 9).RecieveDamage(99, null);
		// Lane 1: the enemy minion dies and the player's minion survives, so the lane goes to the
		// player.
		Assert.Equal(Owner.player, lanes[1]);
		Spawn(4, 2, Owner.player, 8);
		Spawn(4, 2, Owner.enemy, 9);
		Spawn(4, 2, Owner.enemy, 10).RecieveDamage(99, null);
		// Lane 2: each side still has a minion, so the lane stays neutral.
		Assert.Equal(Owner.neutral, lanes[2]);
		Spawn(4, 3, Owner.enemy, 9);
		Spawn(4, 3, Owner.player, 8).RecieveDamage(99, null);
		// Lane 3: the player's minion dies and only the enemy's is left.
		Assert.Equal(Owner.enemy, lanes[3]);
	}

	[Fact]
	public void LosingAtTenPointsShowsTheLoseScreenAndPaysTenRubies() {
		Launch(() => PlayerPrefs.SetInt("coin", 5));
		StartMatch();
		// Setting the score to 10 is enough to end the match. Losing pays 10 rubies, so 5 becomes
		// 15.
		Common.enemy.Score = 10;
		Assert.Equal("0 : 10", TextOf("Point/Text"));
		Assert.Equal("You lose!", TextOf("EndScreenLose(Clone)/Text"));
		Assert.Equal(15, PlayerPrefs.GetInt("coin"));
		Assert.True(Common.gameEnded);
	}

	[Fact]
	public void CampaignWinMarksTheQuestDone() {
		Launch();
		StartMatch();
		Common.IsCampaignMode = true;
		Common.pixelQuest.terrainType = TerrainType.Desert;
		Common.pixelQuest.questID = 1;
		Common.player.Score = 10;
		// The key joins terrain and quest number; Desert quest 1 is saved as Quest_2_1, just as
		// Mountain quest 1 is Quest_0_1.
		Assert.Equal(1, PlayerPrefs.GetInt("Quest_2_1"));
		Assert.NotEmpty(All("EndScreen(Clone)"));
	}

	[Fact]
	public void EndlessWinStartsTheNextWaveWithRicherEnemy() {
		Launch();
		StartMatch("Endless");
		Common.player.Score = 10;
		Host.Wait(0.02f);
		// In endless play a win shows the wave message; about 2 s later the next wave starts at 0
		// : 0.
		Assert.Equal("Wave 1 cleared!", TextOf("Messenger/Text"));
		Host.Wait(2.1f);
		Assert.Equal("Game", SceneName);
		Assert.Equal("0 : 0", TextOf("Point/Text"));
		// The enemy's coin per round rises to 35 for the next wave.
		Assert.Equal(35, Common.pixelQuest.enemyCoinPerRound);
		Assert.Equal(25, PlayerPrefs.GetInt("coin"));
		Assert.Equal(new[] { "Fortify", "Raise Dead", "Brambles", "Lightning", "Plague", "Heal" },
			Engine.SceneRoots().Find(go => go.name == "SpellBar").transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal(9, Host.Find("ActionBar").transform.Cast<Transform>().Count());
		Common.player.Score = 10;
		Host.Wait(0.02f);
		Assert.Equal("Wave 2 cleared!", TextOf("Messenger/Text"));
	}

	[Fact]
	public void TurnEndPaysRoundLaneTowerAndPickUpIncome() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		int coin = Common.player.Coin, mana = Common.player.Mana, enemyCoin = Common.enemy.Coin;
		Tower(Owner.enemy, 0).RecieveDamage(99, null);
		Tower(Owner.player, 3).RecieveDamage(99, null);
		// Losing a tower pays its 30 gold to the other side at once.
		Assert.Equal(enemyCoin + 30, Common.enemy.Coin);
		new PixelCollectible(Host.Find("Tile_7_2"), PixelCollectibleType.gold).Collect(Owner.player);
		new PixelCollectible(Host.Find("Tile_8_2"), PixelCollectibleType.mana).Collect(Owner.player);
		new PixelCollectible(Host.Find("Tile_9_2"), PixelCollectibleType.gold).Collect(Owner.enemy);
		Spawn(4, 1, Owner.player, 8).RecieveDamage(99, null);
		Spawn(4, 2, Owner.enemy, 8).RecieveDamage(99, null);
		int paidCoin = 0, paidMana = 0, paidEnemy = 0;
		TurnManager.Instance.TurnEndEvent += () => {
			paidCoin = Common.player.Coin;
			paidMana = Common.player.Mana;
			paidEnemy = Common.enemy.Coin;
		};
		UntilTurnEnds();
		// Player coin: 30 round pay, 5 for the lane its lone minion died in, 30 for the enemy
		// tower and 10 from the gold pick-up.
		Assert.Equal(coin + 30 + 5 + 30 + 10, paidCoin);
		// Player mana: 10 round pay plus 10 from the mana pick-up.
		Assert.Equal(mana + 10 + 10, paidMana);
		// Enemy coin: 30 for the player's tower, 10 from its gold pick-up, 30 round pay and 5 for
		// lane 2.
		Assert.Equal(enemyCoin + 30 + 10 + 30 + 5, paidEnemy);
	}

	[Fact]
	public void SpellsOfHumanUndeadNatureAndAll() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		Common.player.Mana = 100;
		Host.Drag("SpellBar/Brambles", "Tile_6_1");
		PixelInteractable bush = Common.gameManager.interactableInGame[1].Last();
		Assert.Equal("Brambles", bush.Name);
		Assert.NotNull(bush.Model.GetComponent<Rooter>());
		PixelBuilding tower = Tower(Owner.player, 1);
		tower.RecieveDamage(20, null);
		Host.Drag("SpellBar/Fortify", "Tile_5_1");
		// The tower is down 20 HP, and Fortify brings it up to 30.
		Assert.Equal(30, tower.ActualHP);
		PixelMinion mine = Spawn(4, 2, Owner.player, 6);
		mine.RecieveDamage(5, null);
		Host.Drag("SpellBar/Heal", "Tile_6_2");
		// Minion 4 has 9 HP. 9 - 5 = 4, and Heal brings it back to 9.
		Assert.Equal(9, mine.ActualHP);
		PixelMinion victim = Spawn(1, 0, Owner.enemy, 10);
		victim.RecieveDamage(99, null);
		Host.Drag("SpellBar/Raise Dead", "Tile_3_0");
		PixelMinion raised = Summoned(Owner.player, 1);
		Assert.Equal("Skeleton", raised.MinionName);
		// Raise Dead brings back a Skeleton for the player where the victim died, at x 10.
		Assert.Equal(10, raised.GO.transform.position.x, 1);
		PixelMinion foe = Spawn(1, 3, Owner.enemy, 12);
		Host.Drag("SpellBar/Plague", "Tile_12_3");
		Host.Wait(2.5f);
		Assert.Equal(9, foe.ActualHP);
		// Spells in order cost 6 for Brambles, 5 for Fortify, 8 for Heal, 10 for Raise Dead and 6
		// for Plague.
		Assert.Equal(": " + (100 - 6 - 5 - 8 - 10 - 6), TextOf("Mana/Text"));
		Host.Wait(8);
		Assert.False(TurnManager.Instance.Paused);
		// Eight seconds later the brambles are gone and the game is not paused.
		Assert.True(bush.IsDead);
	}

	[Fact]
	public void DamageSpellHitsAThornsMinion() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		PixelMinion treant = Spawn(8, 1, Owner.enemy, 8);
		Host.Drag("SpellBar/Lightning", "Tile_8_1");
		// After Lightning the treant shows 17 HP, and its cost still comes off the mana.
		Assert.Equal(17, treant.ActualHP);
		Assert.Equal(": 14", TextOf("Mana/Text"));
	}

	[Fact]
	public void SpellsOfDemonHolyArcane() {
		Launch(() => PlayerPrefs.SetString("UnlockedFactions", "3,4,5"));
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		Common.player.Mana = 100;
		PixelMinion burning = Spawn(13, 0, Owner.enemy, 5), imp = Spawn(10, 0, Owner.enemy, 5);
		Host.Drag("SpellBar/Hellfire", "Tile_5_0");
		// Hellfire puts a burn of 2 on minion 13 but none on the imp.
		Assert.Equal(2, burning.GO.GetComponent<DamageOverTime>().damage);
		Assert.Null(imp.GO.GetComponent<DamageOverTime>());
		PixelMinion paladin = Spawn(14, 1, Owner.player, 9), hound = Spawn(11, 1, Owner.enemy, 9);
		paladin.RecieveDamage(10, null, false);
		Host.Drag("SpellBar/Divine Light", "Tile_9_1");
		// Divine Light heals the player's minion to 20 and hurts the enemy hound down to 12.
		Assert.Equal(20, paladin.ActualHP);
		Assert.Equal(12, hound.ActualHP);
		PixelMinion golem = Spawn(17, 2, Owner.enemy, 13);
		Host.Drag("SpellBar/Polymorph", "Tile_13_2");
		Assert.True(golem.IsDead);
		// Polymorph kills the golem and adds an enemy Apprentice in the same lane.
		PixelMinion apprentice = Common.gameManager.enemyMinions.Select(m => m.GetComponent<PixelMinionView>().Controller).Last();
		Assert.Equal("Apprentice", apprentice.MinionName);
		Assert.Equal(2, apprentice.Lane);
		PixelMinion turned = Spawn(10, 3, Owner.enemy, 5);
		Host.Drag("SpellBar/Corruption", "Tile_5_3");
		Assert.Equal(Owner.player, turned.ObjectOwner);
		Assert.Contains(turned.GO, Common.gameManager.playerMinions);
		// Costs in order are 8 for Hellfire, 10 for Divine Light, 12 for Polymorph and 15 for
		// Corruption.
		Assert.Equal(": " + (100 - 8 - 10 - 12 - 15), TextOf("Mana/Text"));
	}

	[Fact]
	public void HitTraitsActOnTheirTargets() {
		Launch();
		StartMatchAgainst(everyOtherMinion);
		PixelMinion treant = Spawn(8, 0, Owner.player, 3), footman = Spawn(1, 0, Owner.enemy, 4);
		footman.DoDamage(treant);
		Assert.Equal(20, treant.ActualHP);
		// The footman starts at 12 and loses 1 for hitting the treant.
		Assert.Equal(11, footman.ActualHP);
		PixelMinion knight = Spawn(3, 1, Owner.player, 3), ghoul = Spawn(5, 1, Owner.enemy, 4), hound = Spawn(11, 1, Owner.enemy, 4);
		knight.DoDamage(ghoul);
		knight.DoDamage(hound);
		Assert.Equal(8, ghoul.ActualHP);
		Assert.Equal(11, hound.ActualHP);
		PixelMinion poisoner = Spawn(5, 2, Owner.player, 3), skeleton = Spawn(4, 2, Owner.enemy, 4);
		poisoner.DoDamage(footman);
		poisoner.DoDamage(skeleton);
		// The poisoner's hit burns the footman for 1 but puts nothing on the skeleton.
		Assert.Equal(1, footman.GO.GetComponent<DamageOverTime>().damage);
		Assert.Null(skeleton.GO.GetComponent<DamageOverTime>());
		PixelMinion imp = Spawn(10, 2, Owner.enemy, 4), dragon = Spawn(18, 2, Owner.player, 3);
		imp.DoDamage(treant);
		imp.DoDamage(dragon);
		Assert.Equal(2, treant.GO.GetComponent<DamageOverTime>().damage);
		Assert.Null(dragon.GO.GetComponent<DamageOverTime>());
		Host.Wait(3.5f);
		// After 3.5 s the burn and its fire effect are gone.
		Assert.Null(treant.GO.GetComponent<DamageOverTime>());
		Assert.DoesNotContain(treant.GO.transform.Cast<Transform>(), t => t.name.EndsWith("Fire(Clone)"));
		PixelMinion golem = Spawn(17, 3, Owner.enemy, 4);
		Spawn(9, 3, Owner.player, 3).DoDamage(hound);
		Spawn(9, 3, Owner.player, 3).DoDamage(golem);
		Assert.Equal(2, hound.GO.GetComponent<PixelMinionView>().stunDelay);
		// Minion 9's hit stuns the hound for 2 but leaves the golem unstunned.
		Assert.Equal(0, golem.GO.GetComponent<PixelMinionView>().stunDelay);
		PixelMinion acolyte = Spawn(13, 3, Owner.enemy, 8);
		// Any count from 1 to 39 means some hits were dodged and some landed.
		Assert.InRange(Dodged(acolyte, null), 1, 39);
		PixelMinion archer = Spawn(2, 3, Owner.player, 3), foeArcher = Spawn(2, 3, Owner.enemy, 8);
		// The archer dodges none of the acolyte's hits but some of the other archer's.
		Assert.Equal(0, Dodged(archer, acolyte));
		Assert.InRange(Dodged(archer, foeArcher), 1, 39);
	}

	/// <summary>
	/// Of 40 hits of 1 from the attacker, how many took no HP off the target.
	/// </summary>
	static int Dodged(PixelMinion target, PixelInteractable attacker) {
		// Heals to full after every hit, so each of the 40 trials starts at MaxHP and a count
		// stays put only when no HP was taken.
		int dodged = 0;
		for (int i = 0; i < 40; i++) {
			target.RecieveDamage(1, attacker);
			if (target.ActualHP == target.MaxHP) dodged++;
			target.Heal(target.MaxHP);
		}
		return dodged;
	}

	[Fact]
	public void ObstaclesLoseAThirdOfTheirHealthPerHitAndSiegeBreaksThem() {
		Launch();
		StartMatch();
		PixelObstacle tree = new PixelObstacle(Host.Find("Tile_6_1"), 1);
		PixelMinion footman = Spawn(1, 1, Owner.player, 5);
		footman.DoDamage(tree);
		// 12 HP, and a hit takes a third (4), leaving 8; three hits break it.
		Assert.Equal(8, tree.ActualHP);
		footman.DoDamage(tree);
		footman.DoDamage(tree);
		Assert.True(tree.IsDead);
		PixelObstacle other = new PixelObstacle(Host.Find("Tile_7_1"), 1);
		Spawn(8, 1, Owner.player, 6).DoDamage(other);
		// One hit from minion 8 breaks a whole obstacle.
		Assert.True(other.IsDead);
	}

	[Fact]
	public void DeathMovementAndDiggerTraits() {
		Launch();
		StartMatchAgainst(everyOtherMinion);
		ClearEnemyWave();
		Host.Click("StartTurn");
		int enemyCoin = Common.enemy.Coin, enemyMana = Common.enemy.Mana;
		Spawn(1, 0, Owner.player, 3);
		Spawn(7, 0, Owner.player, 3);
		Spawn(1, 0, Owner.enemy, 12);
		Spawn(16, 0, Owner.enemy, 12);
		// The turn summary counts only the player's digging: 1 gold from minion 1 and 2 mana from
		// minion 7. The enemy's diggers add 1 coin and 1 mana to its purse.
		Assert.Equal(1, TurnManager.Instance.summaryData.collectedGold);
		Assert.Equal(2, TurnManager.Instance.summaryData.collectedMana);
		Assert.Equal(enemyCoin + 1, Common.enemy.Coin);
		Assert.Equal(enemyMana + 1, Common.enemy.Mana);
		int corpses = Common.gameManager.deadMinions.Count;
		Spawn(4, 1, Owner.player, 3).RecieveDamage(99, null);
		// Minion 4 leaves no corpse when it dies, while minion 1 adds one.
		Assert.Equal(corpses, Common.gameManager.deadMinions.Count);
		Spawn(1, 1, Owner.player, 3).RecieveDamage(99, null);
		Assert.Equal(corpses + 1, Common.gameManager.deadMinions.Count);
		ClearLane(3);
		PixelMinion hound = Spawn(11, 3, Owner.player, -2), walker = Spawn(1, 3, Owner.player, -2);
		Host.Wait(0.5f);
		Assert.Equal(0, hound.GO.transform.position.x, 1);
		// Starting at x -2, the hound covers 2 units in half a second and the walker covers 1.
		Assert.Equal(-1, walker.GO.transform.position.x, 1);
	}

	[Fact]
	public void DyingInfernalHurtsNearbyEnemiesByTheirTier() {
		Launch();
		StartMatchAgainst(everyOtherMinion);
		PixelMinion near = Spawn(1, 2, Owner.player, 6), knight = Spawn(3, 2, Owner.player, 11.5f), far = Spawn(1, 2, Owner.player, 13);
		Spawn(12, 2, Owner.enemy, 8).RecieveDamage(99, null);
		// The dying minion 12 at x 8 costs the footman 2 units away 3 HP (12 to 9) and leaves the
		// one at x 13 untouched.
		Assert.Equal(9, near.ActualHP);
		Assert.Equal(19, knight.ActualHP);
		Assert.Equal(12, far.ActualHP);
	}

	[Fact]
	public void EnemyPlansOnlyWhatItMayPlayAndPay() {
		Launch();
		StartMatch();
		Common.enemy.Coin = 45;
		Common.enemy.Ai.AssembleNextWave();
		int[] planned = Common.enemy.Ai.EnemyGrid.Cast<GridElementData>().Where(c => c.minionID != -1).Select(c => c.minionID).ToArray();
		Assert.NotEmpty(planned);
		// With 45 coin the enemy plans only tier-1 minions, and their costs plus what is left
		// equal 45.
		Assert.All(planned, id => Assert.Equal(1, MinionIOManager.Instance.GetDataByID(id)["tier"].AsInt));
		Assert.Equal(45, planned.Sum(id => MinionIOManager.Instance.GetMinionCost(id)) + Common.enemy.Coin);
		Assert.True(Common.enemy.Coin >= 0);
		Common.enemy.Coin = 5;
		Common.enemy.Ai.AssembleNextWave();
		// With 5 coin it plans nothing and keeps all 5.
		Assert.All(Common.enemy.Ai.EnemyGrid.Cast<GridElementData>(), c => Assert.Equal(-1, c.minionID));
		Assert.Equal(5, Common.enemy.Coin);
	}

	[Fact]
	public void EnemyTauntsOnlyWhenEnabledAndOncePerFifteenSeconds() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Host.Click("StartTurn");
		Spawn(4, 0, Owner.player, 5).RecieveDamage(99, null);
		Host.Wait(0.02f);
		// Smack talk is off, so the kill leaves the turn-start banner as it was.
		Assert.Equal("Turn started", TextOf("Messenger/Text"));
		GeneralSettings.SmackTalkEnabled = true;
		Spawn(4, 0, Owner.player, 5).RecieveDamage(99, null);
		Host.Wait(0.02f);
		Assert.Equal("Enemy: One less of yours!", TextOf("Messenger/Text"));
		Host.Wait(3.1f);
		Spawn(4, 0, Owner.player, 5).RecieveDamage(99, null);
		Host.Wait(0.02f);
		// A kill about 3 s after the last taunt brings no new one.
		Assert.Equal("", TextOf("Messenger/Text"));
		Host.Wait(12);
		Spawn(4, 0, Owner.player, 5).RecieveDamage(99, null);
		Host.Wait(0.02f);
		// After about 15 s in total, a kill brings the taunt again.
		Assert.Equal("Enemy: One less of yours!", TextOf("Messenger/Text"));
	}

	[Fact]
	public void RefusedPlays() {
		Launch();
		StartMatch();
		Host.Drag("Archer_action", "Cell_0_0");
		// The Archer is still locked in the first turn.
		Assert.Equal("You can't play this minion this turn!", TextOf("Messenger/Text"));
		Common.player.Coin = 5;
		Host.Drag("Footman_action", "Cell_0_1");
		// 5 coin is less than the Footman's 10, so nothing is planned.
		Assert.Equal(": 5", TextOf("Coin/Text"));
		Common.player.Coin = 40;
		ClearEnemyWave();
		Host.Click("StartTurn");
		TurnManager.Instance.actionBar.SetActive(true);
		// Even with the action bar forced on during a running turn, dropping a card plans nothing.
		Host.Drag("Footman_action", "Cell_0_2");
		Assert.Equal(": 40", TextOf("Coin/Text"));
		Assert.All(GridDisplay.Instance.GridElements, c => Assert.Equal(-1, c.MinionID));
		Common.player.Mana = 3;
		PixelMinion foe = Spawn(1, 1, Owner.enemy, 8);
		Host.Drag("SpellBar/Lightning", "Tile_8_1");
		// 3 mana is below Lightning's 6, so it is not cast and the foe keeps 12 HP.
		Assert.Equal(": 3", TextOf("Mana/Text"));
		Assert.Equal(12, foe.ActualHP);
	}
}
