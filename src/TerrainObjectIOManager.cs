/*
 * A lazily created singleton over the "Data/terrainObjects" JSON resource that finds terrain
 * objects by mission or by faction.
 */
using System;
using System.Collections.Generic;

public class TerrainObjectIOManager : IOManagerBase {

	private static TerrainObjectIOManager instance;

	protected override string _DATAPATH {
		get {
			return "Data/terrainObjects";
		}
	}

	public static TerrainObjectIOManager Instance {
		get {
			if( instance == null ) {
				instance = new TerrainObjectIOManager( );
			}
			return instance;
		}
	}

	/// <summary>
	/// True when any entry's missionID array holds the id; each array is copied into a list before
	/// the check.
	/// </summary>
	public bool HasObstacleForMission( int missionID ) {
		for( int i = 0; i < data.Count; i++ ) {
			List<int> mids = new List<int>( );
			for( int j = 0; j < data[ i ][ "missionID" ].Count; j++ ) {
				mids.Add( data[ i ][ "missionID" ][ j ].AsInt );
			}
			if( mids.Contains( missionID ) ) {
				return true;
			}
		}
		return false;
	}


	public List<int> GetBuildingsByFactionName( List<string> factionNames ) {
		// Adds "all" to the caller's list itself, so two calls with one list leave two "all"
		// entries.
		factionNames.Add( "all" );
		List<int> ret = new List<int>( );
		for( int i = 0; i < data.Count; i++ ) {

			if( factionNames.Contains( ( string )data[ i ][ "faction" ] ) ) {
				ret.Add( data[ i ][ "id" ].AsInt );
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns the first match or -1, without the "all" entries.
	/// </summary>
	public int GetBuildingsByFactionName( string factionName ) {
		for( int i = 0; i < data.Count; i++ ) {

			if( data[ i ][ "faction" ].Value == factionName ) {
				return data[ i ][ "id" ].AsInt;
			}
		}
		return -1;
	}

}
