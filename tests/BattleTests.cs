/*
 * Plays whole turns through the interface: it drags minion cards onto grid cells, presses
 * StartTurn and lets game time pass with Host.Wait, then reads minions, obstacles, towers and the
 * turn summary. The tests cover walking, fighting, breaking obstacles, pick-ups, tower fire and
 * spells. Most tests first empty the enemy plan or the lanes they use, so that only the fighters
 * they place take part.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : MatchScenario {
	[Fact]
	public void MinionsWalkFightBreakObstaclesCollectAndDie() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		// Puts minion 1 into the enemy's first-wave cell for lane 0, so the player's minion meets
		// exactly one foe.
		Common.enemy.Ai.EnemyGrid[0, 0].minionID = 1;
		ClearLane(0);
		PixelObstacle tree = new PixelObstacle(Host.Find("Tile_2_0"), 1);
		new PixelCollectible(Host.Find("Tile_3_0"), PixelCollectibleType.gold);
		Host.Drag("Footman_action", "Cell_0_0");
		Host.Click("StartTurn");
		// The first wave enters 3 seconds after StartTurn (see TurnSummonsBothSidesWaveByWave), so
		// 3.1 s is just past it.
		Host.Wait(3.1f);
		PixelMinion mine = Summoned(Owner.player, 0), theirs = Summoned(Owner.enemy, 0);
		float start = mine.GO.transform.position.x;
		Host.Wait(1);
		Assert.True(mine.GO.transform.position.x > start + 1);
		SummaryData paid = UntilTurnEnds();
		Assert.True(tree.IsDead);
		// 11 is the 10 from the gold pick-up on Tile_3_0 plus the 1 that minion 1 digs on
		// entering, as DeathMovementAndDiggerTraits shows.
		Assert.Equal(11, paid.collectedGold);
		// Both minions start at 12 HP, so this means each side landed at least one hit.
		Assert.True(mine.ActualHP < 12 && theirs.ActualHP < 12);
		Assert.True(theirs.IsDead);
		Assert.Contains(Common.gameManager.deadMinions, c => c != null && c.GetComponent<DeadMinion>().owner == Owner.enemy);
		Assert.NotEmpty(All("Corpse(Clone)"));
	}

	[Fact]
	public void FlyingManaDiggerPassesAnObstacleThatStopsAFootman() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		ClearLane(1);
		ClearLane(2);
		PixelObstacle passed = new PixelObstacle(Host.Find("Tile_2_1"), 1);
		PixelObstacle blocking = new PixelObstacle(Host.Find("Tile_2_2"), 1);
		Host.Drag("Sprite_action", "Cell_1_0");
		Host.Drag("Footman_action", "Cell_2_0");
		Host.Click("StartTurn");
		Host.Wait(3.1f);
		// The Sprite adds 2 mana to the summary as soon as it is summoned.
		Assert.Equal(2, TurnManager.Instance.summaryData.collectedMana);
		Host.Wait(3);
		Assert.True(Summoned(Owner.player, 0).GO.transform.position.x > 3);
		// The flying Sprite passed the lane-1 obstacle without touching it, so the obstacle keeps
		// its full 12 HP.
		Assert.Equal(12, passed.ActualHP);
		Assert.True(Summoned(Owner.player, 1).GO.transform.position.x < 2);
		Assert.True(blocking.ActualHP < 12);
	}

	[Fact]
	public void TowersShootMinionsAndFallForThirtyGold() {
		Launch();
		StartMatch();
		ClearEnemyWave();
		Common.enemy.Ai.EnemyGrid[0, 0].minionID = 1;
		ClearLane(0);
		ClearLane(1);
		PixelBuilding tower = Tower(Owner.enemy, 1);
		// The tower takes 38 damage up front, and the test later expects it dead by turn end.
		tower.RecieveDamage(38, null);
		Host.Drag("Footman_action", "Cell_1_0");
		Host.Click("StartTurn");
		Host.Wait(3.1f);
		PixelMinion theirs = Summoned(Owner.enemy, 0);
		bool shot = false;
		// Polls at most 200 steps of 0.1 s (20 s), stops once the enemy minion dies, and records
		// whether any Tower_Projectile existed on any step.
		for (int i = 0; i < 200 && !theirs.IsDead; i++) {
			Host.Wait(0.1f);
			shot |= All("Tower_Projectile").Count > 0;
		}
		Assert.True(shot);
		Assert.True(theirs.IsDead);
		SummaryData paid = UntilTurnEnds();
		Assert.True(tower.IsDead);
		Assert.DoesNotContain(Host.Find("Tile_15_1").transform.Cast<Transform>(), t => t.name == "Prefabs/Objects/Tower(Clone)");
		// A fallen tower pays 30 gold into the turn summary.
		Assert.Equal(30, paid.towerGold);
	}

	[Fact]
	public void LightningStrikesAnEnemyForMana() {
		Launch();
		StartMatch();
		Host.Click("StartTurn");
		// The enemy plan is left as generated, so this waits up to 10 s for its first minion.
		for (int i = 0; i < 100 && Common.gameManager.enemyMinions.Count == 0; i++) Host.Wait(0.1f);
		PixelMinion foe = Summoned(Owner.enemy, 0);
		Host.Wait(2);
		int hp = foe.ActualHP;
		// The drop tile is named from the rounded x and the lane. For example, x 9.6 in lane 2
		// gives Tile_10_2.
		Host.Drag("SpellBar/Lightning", "Tile_" + (int)System.Math.Round(foe.GO.transform.position.x) + "_" + foe.Lane);
		// Lightning costs 6 mana (20 - 6 = 14) and takes 5 HP.
		Assert.Equal(": 14", TextOf("Mana/Text"));
		Assert.Equal(hp - 5, foe.ActualHP);
	}

	[Fact]
	public void TreeOfLifeTowersShareTheirHits() {
		Launch();
		StartMatch("TreeOfLife");
		ClearEnemyWave();
		for (int lane = 0; lane < 4; lane++) Assert.Equal(100, Tower(Owner.player, lane).MaxHP);
		Host.Click("StartTurn");
		Spawn(1, 1, Owner.enemy, 0.4f);
		Host.Wait(0.5f);
		int hp = Tower(Owner.player, 1).ActualHP;
		Assert.True(hp < 100);
		for (int lane = 0; lane < 4; lane++) {
			// Every player tower shows the HP of the one that was hit, while the enemy towers stay
			// at 100.
			Assert.Equal(hp, Tower(Owner.player, lane).ActualHP);
			Assert.Equal(100, Tower(Owner.enemy, lane).ActualHP);
		}
	}
}
