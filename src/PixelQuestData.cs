using UnityEngine;

/// <summary>
/// Serializable so Unity stores it inline. HideInInspector fields are still serialized.
/// </summary>
[System.Serializable]
public class PixelQuestData{
	
	[HideInInspector] public int questID = -1;
	
	[TextArea(1,8)] public string missionText;
	[HideInInspector] public int[] aiMinions;

	[HideInInspector] public TerrainType terrainType = TerrainType.Mountain;
	public int fieldWidth = 16;
	public int obstaclesPerHalf = 1;

	public PlayType playType;
	public int endlessLevel;
	
	/// <summary>
	/// These are the opposing side's economy settings for the mission.
	/// </summary>
	public int enemyCoinPerRound = 30;
	public int enemyManaPerRound = 10;
	public int enemyStartingGold = 40;
	public int enemyStartingMana = 20;
}
