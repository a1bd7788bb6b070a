/*
 * Plays a random clip from one of five inspector arrays: the summon sound on Start, the others on
 * request. Each clip plays on a throwaway AudioSource object with randomized pitch and volume. A
 * one-second cooldown shared by all kinds drops any request made while it runs.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class MinionSounds : MonoBehaviour {

	public AudioClip[] attackSounds;
	public AudioClip[] summonSounds;
	public AudioClip[] deathSounds;
	public AudioClip[] reaciveDamageSounds;
	public AudioClip[] selectionSounds;
	public AudioClip clipToPlay;

	public float pitchRand = 10f;
	public float defaultVolume = 1f;
	public float volumeRand = 15f;
	public float pitchOffset;
	public float volumeOffset;

	private float delay = 0.0f;

	void Awake()
	{
        // The required AudioSource stays silent; sounds play on separate objects.
        gameObject.GetComponent<AudioSource>().playOnAwake = false;
	}

	void Start () {
		PlaySummonSound();
	}
	
	// Update is called once per frame
	void Update () {
		if(delay > 0)
			delay -= Time.deltaTime;
	}
	public void PlaySummonSound()
	{
		if(summonSounds.Length > 0)
		{
			clipToPlay = summonSounds[Random.Range(0,summonSounds.Length)];
			PlaySound();
		}
	}
	public void PlayAttackSound()
	{
		if(attackSounds.Length > 0)
		{
			clipToPlay = attackSounds[Random.Range(0,attackSounds.Length)];
			PlaySound();
		}
	}
	public void PlayDeathSound()
	{
		if(deathSounds.Length > 0)
		{
			clipToPlay = deathSounds[Random.Range(0,deathSounds.Length)];
			PlaySound();
		}
	}
	public void PlayRecieveDamageSound()
	{
		if(reaciveDamageSounds.Length > 0)
		{
			clipToPlay = reaciveDamageSounds[Random.Range(0,reaciveDamageSounds.Length)];
			PlaySound();
		}
	}
	public void PlaySelectionSound()
	{
		if(selectionSounds.Length > 0)
		{
			clipToPlay = selectionSounds[Random.Range(0,selectionSounds.Length)];
			PlaySound();
		}
	}
	void PlaySound()
	{
		if(delay > 0)
		{
			return;
		}
		delay = 1;
		GameObject go = new GameObject();
		go.name = clipToPlay.name;
		go.AddComponent<AudioSource> ();
		go.GetComponent<AudioSource> ().clip = clipToPlay;
		// Pitch is 1 - pitchRand/100 + Random(0, 2*pitchRand)/100 + pitchOffset; with pitchRand 10
		// that spans 0.9 to 1.1.
		go.GetComponent<AudioSource> ().pitch = 1f + (-pitchRand/100)+Random.Range (0, pitchRand * 2)/100+pitchOffset;
		// Volume only varies downward: defaultVolume 1 and volumeRand 15 give 0.85 to 1.0, plus
		// volumeOffset.
		go.GetComponent<AudioSource> ().volume = (defaultVolume + (-volumeRand/100) + Random.Range ( 0, volumeRand)/100)+volumeOffset;
		go.GetComponent<AudioSource> ().Play ();
		
		AutoDestroy ad = go.AddComponent<AutoDestroy> ();
		// The object is removed once the clip's length has passed.
		ad.destroyTime = clipToPlay.length;
	}
}
