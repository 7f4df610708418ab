/*
 * Each physics step pushes the car toward target with force proportional to distance.
 */
using UnityEngine;

public class Assist : MonoBehaviour {

	public Rigidbody carRB;
	public Transform carTrans, target;
	public float force;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		carRB.AddForce ((target.position - carTrans.position) * force);
	}
}
