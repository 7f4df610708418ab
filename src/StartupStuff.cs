using UnityEngine;

/// <summary>
/// Resets the stored level, difficulty, lap count and vehicle to defaults every time this runs.
/// </summary>
public class StartupStuff : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PlayerPrefs.SetString("level", "MainMenu");
        PlayerPrefs.SetString("difficulty", "E");
        PlayerPrefs.SetInt("lapCount", 2);
        PlayerPrefs.SetString("vehicle", "rickshawNew");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
