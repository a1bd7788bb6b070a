/*
 * A clickable quest marker on a terrain tile. Start fills its PixelQuestData from inspector fields
 * and the parent tile's terrain type; a click hands that data to StartQuest and shows the
 * StartQuest panel and the mission text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour {
	public int questID;
	public Texture completedImage;
	/// <summary>
	/// A particle System(?) to play when selecting a tower.
	/// </summary>
	public GameObject selectEffect;
	bool hasEffect = false;

	public int[] minionsToPlay;

	public PixelQuestData questSettings;

	public void Start() {
		questSettings.questID = questID;
		questSettings.terrainType = transform.parent.GetComponent<MissionMapElement>( ).terrainType;
		questSettings.aiMinions = minionsToPlay;
		// Completion is read from "Quest_<terrain>_<questID>" and swaps in completedImage.
		if( PlayerPrefs.GetInt( "Quest_" + ( int )questSettings.terrainType + "_" + questID ) > 0 ) {
			gameObject.GetComponent<MeshRenderer>( ).material.mainTexture = completedImage;
		}
	}
	
	void OnMouseDown() {
		StartQuest.selectedQuest = questSettings;
		StartQuest.go.SetActive( true );
		// The select effect spawns only on the first click per marker.
		if( !hasEffect ) {
			Instantiate( selectEffect, transform.position, transform.rotation );
			hasEffect = !hasEffect;
		}
		StartQuest.go.SetActive( true );
		GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = questSettings.missionText;
		
	}

    
}
