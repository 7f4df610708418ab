/*
 * At start, when the stored language flag is 0, each listed UI text gets the English font, size 80
 * and the English string with the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Localizer : MonoBehaviour {

	public Font banglafont, englishFont;
	public List<Text> uiTexts = new List<Text>();
	public string[] english = new string[5];

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		int index = PlayerPrefs.GetInt ("isBangla", 0);

		if (index == 0) {	//english
			for(int i = 0; i < uiTexts.Count; i++){
				uiTexts[i].font = englishFont;
				uiTexts[i].fontSize = 80;
				uiTexts[i].text = english[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
