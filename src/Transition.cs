using UnityEngine;

public class Transition : MonoBehaviour {

	/// <summary>
	/// Held for a fade that neither method currently drives.
	/// </summary>
	public GameObject panel; 
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void fadeIn(){

	}

	public void fadeOut(){

	}
}
