/*
 * Inspector-editable settings for one quest: map, field size, obstacles and the enemy's economy,
 * with defaults taken from GeneralSettings.
 */
using UnityEngine;

[System.Serializable]
public class PixelQuestData{
	
	/// <summary>
	/// -1 until a quest id is assigned. It is hidden from the inspector along with the AI list and
	/// terrain.
	/// </summary>
	[HideInInspector] public int questID = -1;
	
	/// <summary>
	/// Shown in the inspector as a text box of 1 to 8 lines.
	/// </summary>
	[TextArea(1,8)] public string missionText;
	[HideInInspector] public int[] aiMinions;

	[HideInInspector] public TerrainType terrainType = TerrainType.Mountain;
	public int fieldWidth = GeneralSettings.GameFieldWidth;
	public int obstaclesPerHalf = 1;

	public PlayType playType;
	public int endlessLevel;
	
	public int enemyCoinPerRound = GeneralSettings._goldPerRound;
	public int enemyManaPerRound = GeneralSettings._manaPerRound;
	public int enemyStartingGold = GeneralSettings._StartingGold;
	public int enemyStartingMana = GeneralSettings._StartingMana;
}
