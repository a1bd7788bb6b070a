/*
 * Makes a terrain tile on the mission map selectable. A click resets the previously selected tile,
 * enlarges the new one and pulls it 10 units toward -Z. It then either offers an unlock for 50
 * ruby or shows arrows over the tile's quests and enables their colliders. The selection is
 * static, so only one tile is selected at a time, and Reset undoes each of these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMapElement : MonoBehaviour {

	const float scaleFactor = 1.5f;
	public TerrainType terrainType;
	Quest[] quests;
	static MissionMapElement selected;
	bool isUnlocked = false;
	Vector3 origPos;
	static GameObject questArrow;
	void Awake () {
		quests = gameObject.GetComponentsInChildren<Quest>( );
		// Unlock state is read from the PlayerPrefs key "quest_<terrain as int>"; Mountain is
		// always unlocked.
		isUnlocked = PlayerPrefs.GetInt( "quest_"+(int)terrainType ) > 0 || terrainType == TerrainType.Mountain;
		origPos = transform.position;
		if( isUnlocked )
			transform.FindChild( "Lock" ).gameObject.SetActive( false );

		GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = "Select a terrain!";
		
		if(questArrow == null)
			questArrow = Resources.Load<GameObject>( "Graphics/Effects/Mission_questArrow" );
		
	}
	
	public static void Unlock()
	{
		// Needs a selected tile. On success it saves the key, spends 50 ruby and shows the arrows;
		// otherwise only the description changes.
		if (Common.player.Ruby >= 50) {
			PlayerPrefs.SetInt( "quest_" + ( int )selected.terrainType, 1 );
			selected.isUnlocked = true;
			selected.transform.FindChild( "Lock" ).gameObject.SetActive( false );
			AddArrows( selected );
			Common.player.Ruby -= 50;
			UnlockQuest.go.SetActive( false );
		} else
		{
			GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = "Not enough coin!";
			
		}
	}
	
	void OnMouseDown() {
		// Clicking the selected tile again does nothing, so its offset is never applied twice.
		if( selected == this )
			return;
		
		Reset( );
		selected = this;
		if( !isUnlocked ) {
			UnlockQuest.go.SetActive( true );
			GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = " You need 50 ruby \r\n to unlock this \r\n territory!";
			
		} else {
			AddArrows( selected );
		}
		MapScaler ms = selected.gameObject.AddComponent<MapScaler>( );
		transform.position -= Vector3.forward * 10;
		ms.scaleTo = scaleFactor;
	}
	
	static void AddArrows( MissionMapElement mme ) {
		GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = "Select a tower!";
		foreach( Quest q in mme.quests ) {
			
			GameObject go = Instantiate( questArrow, q.transform.position, Quaternion.identity );
			go.name = "Arrow";
			go.transform.parent = q.transform;
			go.transform.position += Vector3.up;
			go.transform.position -= Vector3.forward;
			q.GetComponent<BoxCollider>( ).enabled = true;
		}
	}
	
	public static void Reset() {
		if( selected == null )
			return;
		
		UnlockQuest.go.SetActive( false );
		StartQuest.go.SetActive( false );
		// Scales the tile back to 1 and moves it +10 on Z to cancel the click's shift. It then
		// removes the "Arrow" children and disables the quest colliders so they can't be clicked.
		MapScaler ms = selected.gameObject.AddComponent<MapScaler>( );
		ms.scaleTo = 1f;
		selected.transform.position += Vector3.forward * 10;
		GameObject.Find("Description").transform.FindChild("Text").GetComponent<TextMesh>().text = "Select a terrain!";
		
		foreach( Quest q in selected.quests ) {
			Transform tf = q.transform.FindChild( "Arrow" );
			if( tf != null )
				Destroy( tf.gameObject );
			
			q.GetComponent<BoxCollider>( ).enabled = false;
		}

		selected = null;
	}
}
