/*
 * Sends this checkpoint's id as a setCPVisited message to the parent object of any collider tagged
 * RickshawCollider that enters this trigger.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public int id;
    
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
    {
		if (col.tag == "RickshawCollider")
        {
			col.transform.parent.gameObject.SendMessage("setCPVisited",id);
            if(id == 0)
            {
                Debug.Log("yes");
            }
        }
    }

}
