using UnityEngine;

public class Stats : MonoBehaviour {

	public float boostValue;
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddBoost(float boost){
		// Negative amounts drain the meter; there is no clamp here, so the value can go below
		// zero.
		boostValue += boost;

	}
}
