using UnityEngine;

public class Rotate : MonoBehaviour {

	public float rotateSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilding from euler angles spins about world Y by rotateSpeed degrees per second.
		transform.rotation = Quaternion.Euler (new Vector3 (
			transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + rotateSpeed*Time.deltaTime, transform.rotation.eulerAngles.z));
	}
}
