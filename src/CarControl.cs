/*
 * Drives a car from keyboard input each frame. It steers the first wheel collider, turns a
 * steering model, and sets motor and brake torque. It then moves the wheel meshes to their
 * colliders' poses.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {

    //get all gameobjects
    public WheelCollider[] WheelColliders = new WheelCollider[4];
    public GameObject[] WheelMeshs = new GameObject[4];
    public GameObject COM, Steering;
    private Rigidbody carRB;

    //public variable    
    public float MaxSteerAngle, MaxTorque, brakeTorque, maxSpeed, driftThresholdSpeed;

    public float axisVal;

    void Start() {
        GetComponent<Rigidbody>().centerOfMass = COM.GetComponent<Transform>().localPosition;
        carRB = GetComponent<Rigidbody>();
    }

    void Update() {
        HandleInput();
        UpdateWheelMeshesh();
    }

    void UpdateWheelMeshesh() {
		Vector3 pos;
		Quaternion quat;
		for (int i = 0; i < 3; i++) {
			WheelColliders [i].GetWorldPose (out pos, out quat);
			// The Lerp factor is deltaTime times 180. At 60 fps that is 3, which Lerp clamps to 1,
			// so the mesh only trails the collider when a frame is shorter than 1/180 s.
			WheelMeshs [i].transform.position = Vector3.Lerp (WheelMeshs [i].transform.position, pos, Time.deltaTime * 180.0f);
			WheelMeshs [i].transform.rotation = quat;
		}
    }

    void HandleInput() {

        WheelColliders[0].steerAngle = MaxSteerAngle * Input.GetAxisRaw("Horizontal");

        //steering steeringbody
		Vector3 euler = Steering.transform.localRotation.eulerAngles;
        // The steering body turns with the axis, up to MaxSteerAngle degrees on Z.
        euler.z = MaxSteerAngle * Input.GetAxis("Horizontal");
        Steering.transform.localRotation = Quaternion.Euler(euler);

        //Torque and brake and speedlimit
        for (int i = 0; i < WheelColliders.Length; i++)
        {            
            // Every wheel gets full MaxTorque at or below maxSpeed and none above it, so speed
            // hovers around the cap.
            if (carRB.velocity.magnitude <= maxSpeed)
                WheelColliders [i].motorTorque = MaxTorque*1f;
            else
                WheelColliders [i].motorTorque = 0;

            WheelColliders[i].brakeTorque = brakeTorque * ((Input.GetKey(KeyCode.Space)) ? 1 : 0);  
        }
    }

    float getTilt(bool raw) {
        if (raw) {
            return ((Input.acceleration.x > 0) ? 1 : -1);
        } else {
            return Input.acceleration.x;
        }
    }

}
