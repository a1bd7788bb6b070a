/*
 * Abstract base for arena objects: it holds identity, owner, type, lane and the model GameObject,
 * and exposes them read-only. Subclasses fill these fields and must build their visuals in
 * CreateView. Only SetOwner changes a field from outside.
 */
using UnityEngine;

/// <summary>
/// Represents a base object for pixel objects.
/// </summary>
public abstract class PixelObjectBase {
	
	protected int id;
	
	protected string name;	
	/// <summary>
	/// Objects are neutral until a subclass or SetOwner assigns an owner.
	/// </summary>
	protected Owner owner = Owner.neutral;
	protected PixelObjectType objectType;
	
	protected GameObject model;	
	protected GameObject prefab;
	
	protected int lane;
	
	protected string f;
	
	protected abstract void CreateView();
	
	public string Name {
		get{
			return name;
		}
	}
	
	public Owner ObjectOwner
	{
		get
		{
			return owner;
		}
	}
	
	public PixelObjectType ObjectType {
		get{
		return objectType;
		}
	}
	
	public GameObject Model {
		get {
			return model;
		}
	}
	
	public int Lane {
		get {
			return lane;
		}
	}
	
	/// <summary>
	/// Virtual, so subclasses can react to a change of side.
	/// </summary>
	public virtual void SetOwner(Owner newOwner) {
		owner = newOwner;
	}
}
