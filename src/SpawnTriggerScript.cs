/*
 * When an object named player enters this trigger, clears and respawns the attached
 * PowerUpSpawner's objects.
 */
using UnityEngine;

public class SpawnTriggerScript : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.name=="player")
        {

            this.GetComponent<PowerUpSpawner>().Clear();
            this.GetComponent<PowerUpSpawner>().Spawn();
        }
    }
}
