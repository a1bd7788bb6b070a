using UnityEngine;
using SimpleJSON;

public abstract class IOManagerBase {

	protected JSONNode data;

	/// <summary>
	/// Initializes a new instance of the <see cref="IOManagerBase"/> class.
	/// </summary>
	public IOManagerBase() {
		// LoadData runs inside the base constructor, so a subclass's _DATAPATH override is read
		// before that subclass's own constructor body runs. It must not depend on instance fields.
		LoadData();
	}

	/// <summary>
	/// Override me for a specific Datafile path!
	/// </summary>
	/// <value>The datapath.</value>
	protected virtual string _DATAPATH
	{
		get { return "no_path"; }
	}

	public int DataCount { get{ return data.Count; } }

	protected void LoadData() {
		TextAsset jsonFile = ( TextAsset )Resources.Load( _DATAPATH );
		data = JSON.Parse( jsonFile.text );
	}

	/// <summary>
	/// Matches on the "id" field, not on array position, and returns the first match or null.
	/// </summary>
	public JSONNode GetDataByID( int id ) {

		for( int i = 0; i < data.Count; i++ ) {
			if( data[ i ][ "id" ].AsInt == id )
				return data[ i ];
		}
		return null;
	}

}
