/*
 * A lazily created singleton over the "Data/spells" JSON resource that finds spell ids by faction
 * name.
 */
using System;
using System.Collections.Generic;

public class SpellIOManager : IOManagerBase {

	private static SpellIOManager instance;

	protected override string _DATAPATH {
		get {
			return "Data/spells";
		}
	}

	public static SpellIOManager Instance {
		get {
			if( instance == null ) {
				instance = new SpellIOManager( );
			}
			return instance;
		}
	}

	public List<int> GetSpellByFactionName( List<string> fname ) {
		List<int> ret = new List<int>( );
		// Adds "all" to the caller's own list so faction-neutral spells are included; the list
		// keeps that entry afterward.
		fname.Add( "all" );
		for( int i = 0; i < data.Count; i++ ) {
			if( fname.Contains( ( string )data[ i ][ "faction" ] ) ) {
				ret.Add( data[ i ][ "id" ].AsInt );
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns the first match or -1; "all" spells are not included here.
	/// </summary>
	public int GetSpellByFactionName( string fname ) {
		for( int i = 0; i < data.Count; i++ ) {

			if( data[ i ][ "faction" ].Value == fname ) {
				return data[ i ][ "id" ].AsInt;
			}
		}
		return -1;
	}

}
