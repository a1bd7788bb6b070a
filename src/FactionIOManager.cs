/*
 * A lazily created singleton over the "Data/factions" JSON resource (loaded once by the base
 * constructor) that looks up faction names by id.
 */
using System.Collections.Generic;

public class FactionIOManager : IOManagerBase {

	private static FactionIOManager instance;


	protected override string _DATAPATH {
		get {
			return "Data/factions";
		}
	}

	public static FactionIOManager Instance {
		get {
			if( instance == null ) {
				instance = new FactionIOManager( );
			}
			return instance;
		}
	}

	/// <summary>
	/// Names come back in the same order as the ids passed in.
	/// </summary>
	public List<string> GetFactionNames( List<int> fid ) {
		List<string> names = new List<string>( );
		foreach( int i in fid ) {
			names.Add( ( string )GetDataByID( i )[ "name" ] );
		}
		return names;
	}

	public string GetFactionName( int id ) {
		return ( string )GetDataByID( id )[ "name" ];

	}

}
