using UnityEngine;

public class DontDeleter : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keeps this object alive across scene loads, so it persists between levels.
		DontDestroyOnLoad(gameObject);
	}
}
