/// <summary>
/// Terrains of the mission map. The numbers go into PlayerPrefs keys ("quest_N", "Quest_N_M") and
/// are the mission ids of a campaign, so keep the order.
/// </summary>
public enum TerrainType {
    Mountain,
    Forest,
    Desert,
    Glacier
}
