using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plans the enemy's waves on a grid like the player's: row = lane, column = wave.
/// </summary>
public class EnemyAI {

    const int waves = 6;
    /// <summary>
    /// Castables drawn per planning, so it stops when nothing fits.
    /// </summary>
    const int maxDraws = 50;

    GridElementData[,] enemyGrid = new GridElementData[GeneralSettings.gameFieldHeight, waves];

    public GridElementData[,] EnemyGrid {
        get {
            return enemyGrid;
        }
    }

    /// <summary>
    /// Empties the grid, then spends the enemy's coin as the player may: random castables whose
    /// tier is playable this turn and whose cost it can pay, each on a random free cell.
    /// </summary>
    public void AssembleNextWave() {
        List<GridElementData> free = new List<GridElementData>();
        for (int r = 0; r < enemyGrid.GetLength(0); r++) {
            for (int c = 0; c < enemyGrid.GetLength(1); c++) {
                GridElementData cell = new GridElementData();
                cell.row = r;
                cell.col = c;
                enemyGrid[r, c] = cell;
                free.Add(cell);
            }
        }

        for (int i = 0; i < maxDraws && free.Count > 0; i++) {
            Castable castable = Common.enemy.RandomAction;
            if (castable == null)
                return;
            if (castable.tier > TurnManager.Instance.TurnCount + 1 || castable.cost > Common.enemy.Coin)
                continue;

            int k = Random.Range(0, free.Count);
            free[k].minionID = castable.Id;
            free.RemoveAt(k);
            Common.enemy.Coin -= castable.cost;
        }
    }
}
