/*
 * Per-building MonoBehaviour that builds the HP bar and, every frame, advances the attack timer
 * and asks the controller to look for a target.
 */
using UnityEngine;

public class PixelBuildingView : MonoBehaviour {
	
    public float attackDelay;
    public PixelBuilding controller;

    /// <summary>
    /// Loaded once for the class and instantiated again for every building.
    /// </summary>
    private static GameObject hpBar = Resources.Load<GameObject>("Prefabs/Minion/hpBar");

    public GameObject HPBar { get { return transform.FindChild("hpBar").gameObject; } }

    // Use this for initialization
    void Awake()
    {
        //// hp bar
        GameObject temp_hpbar = GameObject.Instantiate(hpBar);
        // The child is named "hpBar" so the HPBar property can find it by name.
        temp_hpbar.transform.parent = gameObject.transform;
        temp_hpbar.transform.localPosition = new Vector3(0, 1.3f, 0);
        temp_hpbar.name = "hpBar";
    }
	
	// Update is called once per frame
	void Update () {
        // The timer stops growing once it reaches AttackSpeed, so it does not build up while
        // nothing is being attacked.
        if (controller.AttackSpeed > attackDelay)
        {
            attackDelay += Time.deltaTime;
        }
        controller.FindInteractable();
	}
}
