using UnityEngine;

public class LoadMenu : MonoBehaviour {
    
    /// <summary>
    /// The first launch goes to the tutorial once; later launches load the level saved under the
    /// "level" key, or the main menu when none is saved.
    /// </summary>
    void Start()
    {
        int tutShown = PlayerPrefs.GetInt("tutShown", 0);

        if (tutShown == 0)
        {
            PlayerPrefs.SetInt("tutShown", 1);
            Application.LoadLevelAsync("InteractiveTutorial");
        }
        else
        {
            Application.LoadLevelAsync(PlayerPrefs.GetString("level", "MainMenu"));
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
