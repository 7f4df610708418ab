/*
 * Handles menu buttons. It stores the chosen track, lap count, difficulty, language and input mode
 * in PlayerPrefs. It opens and closes the lap panel through the animator's setlap flag and loads
 * scenes behind the loading screen. A banner ad is requested at start.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class MenuManagerScript : MonoBehaviour {

	public Animator animControl;

	void Start(){
		RequestBanner ();
	}
	
	void Update(){

	}

	private bool enb;
	public void SetLevelToLoad(string levelName)
    {
		PlayerPrefs.SetString ("level", levelName);
		animControl.SetBool ("setlap", true);
	}
	
	public void returnToTrackSelect(){
		animControl.SetBool ("setlap", false);
	}
	
	public void LoadScene(string name)
    {
		// Time scale is static and carries over between scenes, so it is reset to 1 before
		// loading.
		Time.timeScale = 1;
		LoadingScreen.show ();
		Application.LoadLevelAsync (name);
	}

	/// <summary>
	/// Picking a lap count is the last step: it saves the count, closes the lap panel and loads
	/// VehicleScene.
	/// </summary>
	public void setLapCount(int laps){
		PlayerPrefs.SetInt ("lapCount", laps);
		animControl.SetBool ("setlap", false);
		LoadScene ("VehicleScene");
	}

	public void OpenSettings(){

	}
	
	public void Exit(){
		Application.Quit();
	}

	public void SetDifficulty(string diff){
		Debug.Log ("cur Difficulty: " + diff);
		PlayerPrefs.SetString ("difficulty", diff);
	}

	public void LoadDesiredLevel(){
		LoadScene (PlayerPrefs.GetString ("level", "Track1"));
	}

	public void SetTutorialNotSeen(){
		PlayerPrefs.SetInt ("tutShown", 0);
	}

	/// <summary>
	/// Any index other than 1 stores 0, which Localizer treats as English.
	/// </summary>
	public void toggleLanguage(int index){
		if (index == 1) {
			PlayerPrefs.SetInt ("isBangla", 1);
		} else {
			PlayerPrefs.SetInt("isBangla", 0);
		}
	}

	public void toggleInput(int index){
		if (index == 1) {
			PlayerPrefs.SetInt ("isTouch", 1);
		} else {
			PlayerPrefs.SetInt ("isTouch", 0);
		}
	}

	private void RequestBanner()
	{
		string UNIT_ID = "YOUR_AD_UNIT_ID";
		// Create a 200x40 banner at the top of the screen.
		AdSize adSize = new AdSize(200, 40);
		BannerView bannerView = new BannerView(UNIT_ID, adSize, AdPosition.Top);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}
}
