/*
 * Moves a kart toward a point beside a target object, offset sideways by Perlin noise, and adds
 * sideways pushes on trigger contact. Update turns the body toward its velocity. FixedUpdate
 * recomputes the target every physics step, pushes by forceMag whether grounded or not, and caps
 * speed by how closely the velocity matches the target's forward. OnTriggerStay adds a sideways
 * push away from the object held in danger.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// made karts move like ai drivers
/// </summary>
public class rigidbodyAI : MonoBehaviour
{
    public GameObject rs, ls; //sensors
    public float maxProximity;

    public GameObject sensorObj;
    private Sensor sensor;
    private List<GameObject> vehicles;
    public GameObject target;


    private Vector3 dir;
    private Vector3 force;
    public float maxSpeed;
    public float rotSmooth;
    private Vector3 temDir;

    private float temDistance;
    private float lowestDistance;
    private Transform danger;

    private Vector3 targetPos;
    public float devScale;
    private float lateralDeviation;
    private float perlinY;
    private float perlinX;
    public float perlinInc;
    private float velocityFactor;
    private float slowDownFactor;
    private float perlinVelY = 0.01f;
    public float slowDownScale;
    public float forceMag = 20;
    public GameObject log;
    public float radius = 3;
    public float avoidForce = 20;
    private bool changeDir;
    
	void Start ()
    {
        perlinY = Random.Range(0.43f, 101.1f);
        perlinX= Random.Range(0.43f, 101.1f);
        vehicles = new List<GameObject>(GameObject.FindGameObjectsWithTag("vehicle"));
        vehicles.Remove(this.gameObject);
        lowestDistance = float.MaxValue;
        sensor = sensorObj.GetComponent<Sensor>();
    }
	
	void Update ()
    {
        temDir = Vector3.Lerp(transform.forward, GetComponent<Rigidbody>().velocity.normalized, Time.deltaTime * rotSmooth);
        temDir.y = transform.forward.y;
        transform.forward = temDir;
        // A random x on every frame samples a different Perlin row each time, so the value is not
        // smooth over time.
        slowDownFactor = Mathf.Clamp(Mathf.PerlinNoise(Random.Range(1.1f,100.1f), perlinVelY += perlinInc), 0.7f, 1);
        slowDownFactor *= slowDownScale;
    }

    void FixedUpdate()
    {
        setTarget();
        dir = targetPos - transform.position;
        dir.Normalize();
        
        // Same mapping as the speed cap elsewhere: 1 at 0 degrees, about 0.38 at 90 degrees and 0
        // at 180 degrees.
        velocityFactor = 1f - Mathf.Pow(Mathf.Abs(Vector3.Angle(GetComponent<Rigidbody>().velocity, target.transform.forward) / 180), 0.7f);
        force = dir * forceMag ;
        GetComponent<Rigidbody>().AddForce(force);
        GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody>().velocity,  maxSpeed * velocityFactor);
    }

    /// <summary>
    /// sets the target location to move
    /// target for the track will always be ahead of the vehicle
    /// </summary>
    void setTarget()
    {
        lateralDeviation = Mathf.PerlinNoise(perlinX, perlinY) + -0.5f;
        
        perlinX += perlinInc;
        // Perlin minus 0.5 almost always falls below 0.5, so the sign flips and the offset lands
        // on the opposite side of the target's right axis.
        lateralDeviation = (lateralDeviation < 0.5f ? -1 : 1) * lateralDeviation * devScale;
        Vector3 avoidDirection = getAvoidDirection() * 5;
        // getAvoidDirection returns zero, so with changeDir set the point becomes the world
        // origin, flattened to the kart's height.
        if (changeDir)
        {
            Debug.Log(targetPos);
            targetPos = avoidDirection;
        }
        else
        {
                targetPos = target.transform.position + target.transform.right * lateralDeviation;
        }
        
        targetPos.Set(targetPos.x, transform.position.y, targetPos.z);
    }

    void OnTriggerStay(Collider collider)
    {
        // Acts only when danger is set, the touching object's name equals danger's, and it lies
        // less than 90 degrees off the kart's forward.
        if (danger != null &&( collider.gameObject.name == danger.gameObject.name)  && Vector3.Angle(transform.forward,collider.transform.position - transform.position) < 90)
        {
            var inverseLocal = collider.transform.InverseTransformDirection(collider.transform.position - transform.position);
            // The sign of the offset in the other collider's frame picks the side. For example, x
            // = 0.8 gives a sign of +1, and the push is avoidForce along the kart's left.
            GetComponent<Rigidbody>().AddForce(transform.right * Mathf.Sign(inverseLocal.x) * -1 * avoidForce);
            velocityFactor += 0.1f;
            Debug.Log(inverseLocal.x);
        }
    }

    Vector3 getAvoidDirection()
    {
        // Always returns Vector3.zero.
        return Vector3.zero;
    }
}
