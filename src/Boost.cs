using UnityEngine;

/// <summary>
/// Holds no behaviour; boosting is toggled in Input_P and added through Stats.
/// </summary>
public class Boost : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
