using UnityEngine;

public class SkidMarkScript : MonoBehaviour {

	private float timer = 0;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled by pause only through Time.deltaTime, so marks freeze while timeScale is 0.
		timer += Time.deltaTime;
		// Each skid mark lives about 1.5 seconds of game time.
		if(timer > 1.5f){
			Destroy(gameObject);
		}

	}
}
