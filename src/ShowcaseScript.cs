/*
 * Shows one vehicle from the list at a time and saves its name under the vehicle key. next and
 * prev wrap around the ends of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowcaseScript : MonoBehaviour {

	public List<GameObject> vehicles;
	int curIndex;

	// Use this for initialization
	void Start () {
		setVehicle ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void next(){
		removeVehicle ();
		curIndex = (curIndex + 1 < vehicles.Count) ? curIndex + 1 : 0; 
		setVehicle ();
	}

	public void prev(){
		removeVehicle ();
		// Example: with 3 vehicles, prev from index 0 goes to 2.
		curIndex = (curIndex - 1 >= 0) ? curIndex - 1 : vehicles.Count - 1;
		setVehicle ();
	}

	void setVehicle(){
		vehicles [curIndex].SetActive (true);
		PlayerPrefs.SetString ("vehicle", vehicles [curIndex].name);
	}

	void removeVehicle(){
		vehicles [curIndex].SetActive (false);
	}

}
