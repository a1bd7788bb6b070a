/*
 * A lazily created singleton over the "Data/minions" JSON resource that returns play costs, minion
 * ids for chosen factions, and full PixelMinionData records with their assets loaded from
 * Resources. Faction filtering goes through FactionIOManager: it turns faction ids into names and
 * matches those names against each minion's "faction" field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class MinionIOManager : IOManagerBase {

	private static MinionIOManager instance;

	protected override string _DATAPATH {
		get {
			return "Data/minions";
		}
	}

	public static MinionIOManager Instance {
		get {
			if( instance == null ) {
				instance = new MinionIOManager( );
			}
			return instance;
		}
	}

	/// <summary>
	/// Number of minion buttons the action bar lays out: GeneralSettings.NumberOfActions.
	/// </summary>
	public int MaxMinionCount {
		get {
			return GeneralSettings.NumberOfActions;
		}
	}

	/// <summary>
	/// Linear scan; an unknown id gives cost 0.
	/// </summary>
	public int GetMinionCost( int id ) {
		for( int i = 0; i < data.Count; i++ ) {
			if( data[ i ][ "id" ].AsInt == id )
				return data[ i ][ "playCost" ].AsInt;
		}
		return 0;

	}

	public List<int> GetMinionsByFaction( List<string> factionID ) {
		List<int> ret = new List<int>( );
		List<string> factions = new List<string>( );

		// Faction ids are probed as 0 through DataCount - 1, so only factions with ids in that
		// range can match. Here each "id" is compared as a string.
		for( int a = 0; a <= FactionIOManager.Instance.DataCount - 1; a++ ) {
			if( factionID.Contains( ( string )FactionIOManager.Instance.GetDataByID( a )[ "id" ] ) ) {
				factions.Add( ( string )FactionIOManager.Instance.GetDataByID( a )[ "name" ] );
			}
		}

		// Minions come back in data-file order. For example, factionID ["1"] for a faction named
		// "X" returns every minion id whose faction is "X".
		for( int i = 0; i < data.Count; i++ ) {
			if( factions.Contains( ( string )data[ i ][ "faction" ] ) ) {
				ret.Add( data[ i ][ "id" ].AsInt );

			}
		}
		return ret;
	}

	public List<int> GetMinionsByFaction( List<int> factionID ) {
		List<int> ret = new List<int>( );
		List<string> factions = new List<string>( );

		for( int a = 0; a <= FactionIOManager.Instance.DataCount - 1; a++ ) {
			// Same as the string overload, but the faction "id" is compared as an integer.
			if( factionID.Contains( FactionIOManager.Instance.GetDataByID( a )[ "id" ].AsInt ) ) {
				factions.Add( ( string )FactionIOManager.Instance.GetDataByID( a )[ "name" ] );
			}
		}
		for( int i = 0; i < data.Count; i++ ) {
			if( factions.Contains( ( string )data[ i ][ "faction" ] ) ) {
				ret.Add( data[ i ][ "id" ].AsInt );

			}
		}
		return ret;
	}

	/// <summary>
	/// Wraps one faction id in a list for the integer overload.
	/// </summary>
	public List<int> GetMinionsByFaction( int id ) {
		List<int> ret = new List<int>( );
		ret.Add( id );
		return GetMinionsByFaction( ret );
	}

	public PixelMinionData GetPMDbyID( int id ) {

		PixelMinionData pmd = new PixelMinionData( );

		JSONNode node = GetDataByID( id );
		
		pmd.id = node[ "id" ].AsInt;
		pmd.tier = node[ "tier" ].AsInt;
		pmd.HP = node[ "hp" ].AsInt;
		pmd.name = node[ "name" ].Value;
		pmd.range = node[ "range" ].AsInt;
		pmd.attackSpeed = node[ "attackSpeed" ].AsFloat;
		pmd.playCost = node[ "playCost" ].AsInt;
		pmd.minionDescription = node[ "description" ].Value;
		// The projectile is loaded only when the entry has that key; the other effects are loaded
		// unconditionally, and Resources.Load returns null for a missing asset.
		if (node["projectile"] != null)
			pmd.projectile = Resources.Load<GameObject>("Graphics/Effects/" + node["projectile"].Value);

		pmd.attackEffect = Resources.Load<GameObject>( "Graphics/Effects/" + ( string )node[ "attackEffect" ] );
		pmd.hitEffect = Resources.Load<GameObject>( "Graphics/Effects/" + node[ "hitEffect" ].Value );
		pmd.damage = node[ "dmg" ].AsInt;
		// Only the prefab path is stored here, not a loaded prefab.
		pmd.prefabPath = "Prefabs/" + ( string )node[ "model" ];
		pmd.icon = Resources.Load<Sprite>( "Graphics/UnitPic/" + ( string )node[ "buttonImage" ] );
		pmd.deathEffect = Resources.Load<GameObject>( "Graphics/Effects/" + ( string )node[ "deathEffect" ] );

		pmd.traits = new List<string>( );
		// The traits and type arrays are copied in order into fresh lists.
		for( int i = 0; i < node[ "traits" ].Count; i++ ) {
			pmd.traits.Add( node[ "traits" ][ i ].Value );
		}

		pmd.subTypes = new List<string>( );
		for( int i = 0; i < node[ "type" ].Count; i++ ) {
			pmd.subTypes.Add( node[ "type" ][ i ].Value );
		}

		return pmd;
	}
}
