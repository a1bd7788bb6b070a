using UnityEngine;

/// <summary>
/// Represents a view of the object PixelObstacle.
/// 
/// This class is only used at PixelArena.
/// </summary>
public class PixelObstacleView : MonoBehaviour {
	
	private PixelObstacle controller;

	public float lastAttack;
	
	public void Init(PixelObstacle parent)
	{
		controller = parent;
	}
	
	void Update()
	{
		// Only damaging obstacles search for targets. lastAttack keeps growing until Attack resets
		// it.
		if(controller.Damage > 0)
		{
			controller.FindInteractable();
			lastAttack += Time.deltaTime;
		}
	}
}
