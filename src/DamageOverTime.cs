/*
 * Deals damage once per second from Start onward through the PixelMinionView controller on the
 * same object. Unless Duration is -1, it counts the duration down in Update, then removes itself
 * and its effect.
 */
using UnityEngine;

public class DamageOverTime : MonoBehaviour {
	public int damage;
	GameObject effect;
	bool autoRemove = true;
	float duration = -1f;

    public string source = string.Empty;

	public float Duration {
		get {
			return duration;
		}
		set {
			duration = value;
			if( duration == -1f ) {
				autoRemove = false;
			} else {
				autoRemove = true;
			}
		}
	}

	public GameObject Effect {
		get {
			return effect;
		}
		// The setter spawns a copy as a child at local zero and keeps that copy, so Update
		// destroys the clone, not the assigned prefab.
		set {
			effect = value;
			AddEffect( );
		}
	}




	// Use this for initialization
	void Start () {
		if( duration == -1f ) {
			autoRemove = false;
		}
		InvokeRepeating("DoDamage", 0f, 1f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( autoRemove ) {
			duration -= Time.deltaTime;
			if( duration < 0 ) {
				Destroy( effect );
				Destroy( this );
            }
		}

	}

	void DoDamage() {
		GetComponent<PixelMinionView>( ).Controller.RecieveDamage( damage, null, false );
	}

	void AddEffect() {
		GameObject go = Instantiate( effect );
		effect = go;
		go.transform.parent = this.transform;
		go.transform.localPosition = Vector3.zero;
	}
}
