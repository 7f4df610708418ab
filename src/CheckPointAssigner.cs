using UnityEngine;

public class CheckPointAssigner : MonoBehaviour {

	public int maxCP;
	// Use this for initialization

	void Start () {
		// Objects cp1..cpN get ids 0..N-1; a missing name throws.
		for (int i=1;i<=maxCP;i++) {
			GameObject.Find("cp"+i).GetComponent<CheckPoint>().id = i-1;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
