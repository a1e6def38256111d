/*
 * On start, plays one randomly chosen clip from snd through audio.
 */
using UnityEngine;

public class gExplosionSnd : MonoBehaviour {
	public AudioClip[]  	snd;
	public AudioSource audio;
	// Use this for initialization
	void Start () {
		audio.clip = snd[Random.Range(0,snd.Length)];
		audio.Play();
	}
	

}
