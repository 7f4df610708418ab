/*
 * Manages a fixed set of boost pickups placed in the scene. Spawn marks each pickup unconsumed and
 * reactivates it, and Clear deactivates them, skipping destroyed entries. Start records each
 * pickup's starting position in posArr.
 */
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour {

	public GameObject boost;
    public GameObject[] boostArray;
    Vector3[] posArr; 
	// Use this for initialization
	void Start () {
        posArr = new Vector3[boostArray.Length];
        for(int a = 0; a < boostArray.Length; ++a)
        {
            posArr[a] = boostArray[a].transform.position;
           
        }
        
	}
    /// <summary>
    /// Makes a new copy of the given object at the position with no rotation.
    /// </summary>
    void Place(GameObject boost,Vector3 position)
    {
        Instantiate(boost,position,Quaternion.identity);
    }
    public void Spawn()
    {
        for (int a = 0; a < boostArray.Length; ++a)
        {
            boostArray[a].GetComponent<Pickup>().consumed = false;
            boostArray[a].SetActive(true);
        }
    }
    public void Clear()
    {
        for(int a = 0; a < boostArray.Length; ++a)
        {
            if(boostArray[a]!=null)
            boostArray[a].SetActive(false);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}

}
