using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Game scene's field (Common.pixelTerrain): x columns by GeneralSettings.gameFieldHeight lanes
/// of tiles, built from the mission, with a tower per lane on each side. Tile (column c, lane l)
/// sits at this object's position + (c, l, 0) * TileDistanece and is named "Tile_c_l".
/// </summary>
public class PixelTerrain : MonoBehaviour {

    /// <summary>
    /// World distance between neighbouring tiles.
    /// </summary>
    public const float TileDistanece = 1f;

    /// <summary>
    /// Number of columns, the quest's fieldWidth.
    /// </summary>
    public static int x;

    public static int MissionID;

    Mission mission;

    GameObject[,] tiles;

    /// <summary>
    /// What stands on each taken tile (tower, obstacle or pick-up); a dead one frees its tile.
    /// </summary>
    Dictionary<GameObject, PixelInteractable> taken = new Dictionary<GameObject, PixelInteractable>();

    void Awake() {
        Common.pixelTerrain = this;
        x = Common.pixelQuest.fieldWidth;
        MissionID = Common.IsCampaignMode ? (int)Common.pixelQuest.terrainType : GeneralSettings.DefaultMission;
        mission = new Mission(MissionID);

        tiles = new GameObject[x, GeneralSettings.gameFieldHeight];
        for (int l = 0; l < GeneralSettings.gameFieldHeight; l++) {
            for (int c = 0; c < x; c++) {
                GameObject tile = Instantiate(mission.TilePrefabs, GetTilePosition(c, l), Quaternion.identity);
                tile.name = "Tile_" + c + "_" + l;
                tile.transform.parent = transform;
                tile.GetComponent<Tile>().lane = l;
                tiles[c, l] = tile;
            }
        }

        if (mission.Border != null) {
            GameObject border = Instantiate(mission.Border);
            border.transform.parent = transform;
        }
        if (mission.Effect != null) {
            GameObject effect = Instantiate(mission.Effect);
            effect.transform.parent = transform;
        }

        // Towers stand on each side's own edge column.
        if (GeneralSettings.GenerateTowers) {
            for (int l = 0; l < GeneralSettings.gameFieldHeight; l++) {
                PixelBuilding tower = new PixelBuilding(tiles[0, l], mission.TowerID, Owner.player);
                taken[tiles[0, l]] = tower;
                Common.player.buildings[l] = tower.Model;

                tower = new PixelBuilding(tiles[x - 1, l], mission.TowerID, Owner.enemy);
                taken[tiles[x - 1, l]] = tower;
                Common.enemy.buildings[l] = tower.Model;
            }
        }
    }

    public static Vector3 GetTilePosition(int column, int lane) {
        return Common.pixelTerrain.transform.position + new Vector3(column * TileDistanece, lane * TileDistanece, 0);
    }

    /// <summary>
    /// Minions spawn 2 tiles outside their own edge; they leave the field once more than 2 tiles
    /// past the far edge: player when posX > last column + 2, enemy when posX < first column - 2.
    /// </summary>
    public static bool IsAtTheEnd(Owner owner, float posX) {
        if (owner == Owner.player) {
            return posX > GetTilePosition(x - 1, 0).x + 2 * TileDistanece;
        }
        else if (owner == Owner.enemy) {
            return posX < GetTilePosition(0, 0).x - 2 * TileDistanece;
        }
        return false;
    }

    /// <summary>
    /// Puts obstaclesPerHalf random obstacles on free tiles of each half of each lane; a half
    /// without a free tile is skipped. Only when the mission has obstacles at all.
    /// </summary>
    public void GenerateObstacles() {
        if (!GeneralSettings.GenerateObstabcle || !TerrainObjectIOManager.Instance.HasObstacleForMission(MissionID))
            return;

        for (int l = 0; l < GeneralSettings.gameFieldHeight; l++) {
            for (int half = 0; half < 2; half++) {
                int from = half == 0 ? 0 : x / 2;
                int to = half == 0 ? x / 2 : x;
                for (int n = 0; n < Common.pixelQuest.obstaclesPerHalf; n++) {
                    GameObject tile = RandomFreeTile(from, to, l, l + 1);
                    if (tile == null)
                        break;
                    taken[tile] = new PixelObstacle(tile);
                }
            }
        }
    }

    /// <summary>
    /// A pick-up on a random free tile of the field, if there is one.
    /// </summary>
    public void AddObject(PixelCollectibleType type) {
        GameObject tile = RandomFreeTile(0, x, 0, GeneralSettings.gameFieldHeight);
        if (tile == null)
            return;
        taken[tile] = new PixelCollectible(tile, type);
    }

    bool IsFree(GameObject tile) {
        PixelInteractable p;
        if (!taken.TryGetValue(tile, out p))
            return true;
        return p.IsDead || p.Model == null;
    }

    /// <summary>
    /// A random free tile among columns [fromColumn, toColumn) and lanes [fromLane, toLane), or null.
    /// </summary>
    GameObject RandomFreeTile(int fromColumn, int toColumn, int fromLane, int toLane) {
        List<GameObject> free = new List<GameObject>();
        for (int l = fromLane; l < toLane; l++) {
            for (int c = fromColumn; c < toColumn; c++) {
                if (IsFree(tiles[c, l]))
                    free.Add(tiles[c, l]);
            }
        }
        if (free.Count == 0)
            return null;
        return free[Random.Range(0, free.Count)];
    }
}
