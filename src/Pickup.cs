/*
 * When a collider tagged RickshawCollider enters, a boost pickup adds its value once to the Stats
 * on that collider's parent, then deactivates itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {

	public float value;
	public PICKUPTYPE type;
	public bool consumed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "RickshawCollider") {
			if(type == PICKUPTYPE.BOOST){
				if(!consumed){
					consumed = true;
					Debug.Log (value);
					col.transform.parent.gameObject.GetComponent<Stats>().AddBoost(value);
				}
				gameObject.SetActive(false);
			}
		}
	}

}
