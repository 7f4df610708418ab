using UnityEngine;

public class ColTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Logs the time of every trigger entry, for checking collisions.
	/// </summary>
	void OnTriggerEnter(Collider col){
		Debug.Log ("collided at: " + Time.time);
	}
}
