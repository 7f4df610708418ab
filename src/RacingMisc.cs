/*
 * A MonoBehaviour whose Start and Update methods are both empty.
 */
using UnityEngine;

public class RacingMisc : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
