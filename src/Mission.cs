/*
 * Holds one mission's terrain setup. The constructor reads the "Data/Missions" JSON resource,
 * finds the entry with the matching id, and loads its tower id and its border, effect and tile
 * prefabs from Prefabs/Terrain.
 */
using UnityEngine;
using SimpleJSON;

public class Mission {

	const string _MISSIONJSONPATH = "Data/Missions";

	int missionID;

	GameObject tilePrefabs;

	GameObject border;

	int towerID;

	GameObject effect;

	public Mission(int id)
	{
		missionID = id;
		GetMissionData();
	}

	public int MissionID { get { return missionID; } }

	public GameObject TilePrefabs { get { return tilePrefabs; } }

	public GameObject Border { get { return border; } }

	public int TowerID { get {return towerID; } }

	public GameObject Effect { get{ return effect; } }

	void GetMissionData()
	{
		TextAsset jsonFile = ( TextAsset )Resources.Load( _MISSIONJSONPATH );
		JSONNode data = JSON.Parse( jsonFile.text );

		// The first matching entry wins; with no match every field keeps its default, with null
		// prefabs and tower id 0.
		for( int i = 0; i < data.Count; i++ ) {
			if( data[ i ][ "id" ].AsInt == missionID ) {

				border = Resources.Load( "Prefabs/Terrain/" + data[ i ][ "border" ].Value ) as GameObject;

				towerID = data[ i ][ "towerID" ].AsInt;

				effect = Resources.Load( "Prefabs/Terrain/" + data[ i ][ "effect" ].Value ) as GameObject;

				tilePrefabs = Resources.Load( "Prefabs/Terrain/" + (string)data[ i ][ "tilePrefabs" ] ) as GameObject;
				return;
			}
		}


		
	}
}
