using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {
	public Toggle bangla;
	public Toggle english;

	// Use this for initialization
	void Awake () {

		// Any stored value other than 1, including a missing key, selects English.
		if(PlayerPrefs.GetInt("isBangla")==1){
			bangla.isOn = true;
			english.isOn = false; 
		}
		else{
			bangla.isOn = false;
			english.isOn = true;  
		}

    }
	
	// Update is called once per frame
	void Update () {

    }
}
