/*
 * Animates a car's visible wheels and steering part each frame. It spins the three wheel objects
 * by the rigidbody's speed and eases the steering toward a left, right or centred tilt. Player
 * input comes from PlayerCarController and counts as centred while reversing. AI cars always steer
 * back to centre.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {

    public GameObject wheelF, wheelBL, wheelBR;
    public GameObject steering;
    public float speed;
    public float angle;
    public bool isAi;

    float handleTurnInput;
    

    Quaternion startRot = Quaternion.Euler(0, 0, 0);
    Quaternion targetLeft = Quaternion.Euler(0, 0, 0);
    Quaternion targetRight = Quaternion.Euler(0, 0, 0);
    /// <summary>
    /// Slerp rate per second. Each frame moves speedRot times deltaTime of the remaining angle, for
    /// example 5 * 0.02 = 0.1.
    /// </summary>
    float speedRot = 5f;

    PlayerCarController carConRef;
    SimpleAI simAI;
    Rigidbody carRB;

    Vector3 initRot;
    Vector3 maxRot;

    Quaternion targetRot1;
    Quaternion targetRot2;

    float input;


    void Start () {

        carRB = GetComponent<Rigidbody>();
        if (!isAi)
        {
            carConRef = GetComponent<PlayerCarController>();
        }
        else
        {
            simAI = GetComponent<SimpleAI>();
        }

        startRot = steering.transform.localRotation;

        targetRot1 = startRot;
        // Multiplying after startRot applies the tilt about the steering part's own local Z axis.
        targetRot1 *= Quaternion.Euler(0, 0, angle);

        targetRot2 = startRot;
        targetRot2 *= Quaternion.Euler(0, 0, -angle);

    }
	


	void Update () {
        // Each wheel turns about local Y by speed times deltaTime times the velocity magnitude, in
        // degrees. Magnitude has no sign, so backward motion spins the wheels the same way.
        wheelF.transform.Rotate
            (new Vector3(0, -carRB.velocity.magnitude, 0)*Time.deltaTime*speed);
        wheelBL.transform.Rotate
            (new Vector3(0, -carRB.velocity.magnitude, 0)* Time.deltaTime * speed);
        wheelBR.transform.Rotate
            (new Vector3(0, -carRB.velocity.magnitude, 0) * Time.deltaTime * speed);

        if (!isAi)
        {
            if (carConRef.reversing)
            {
                input = 0f;
            }
            else
            {
                input = carConRef.steerInput.GetAxis("Horizontal");
            }
        }
        else
        {
            input = 0f;
        }

        if (input > 0)
        {
            steering.transform.localRotation = Quaternion.Slerp(steering.transform.localRotation, targetRot1, speedRot * Time.deltaTime);
        }
        else if (input < 0)
        {
            steering.transform.localRotation = Quaternion.Slerp(steering.transform.localRotation, targetRot2, speedRot * Time.deltaTime);

        }
        else
        {
            steering.transform.localRotation = Quaternion.Slerp(steering.transform.localRotation, startRot, speedRot * Time.deltaTime);
        }

    }
}
