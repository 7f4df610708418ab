/*
 * Runs a waypoint-following racer that chases a target object at a Perlin-driven sideways offset.
 * Awake caches the Stats, Rigidbody, WaypointProgressTracker, two ground checks and two audio
 * sources. Update handles boost, sound, wheel animation, facing, the nearest nearby vehicle and a
 * timed avoid window, which opens when the forward check touches a RickshawCollider. FixedUpdate,
 * while grounded, picks targetPos, pushes toward it, caps speed, brakes and damps sideways
 * sliding. The steering force stays zero until StartRace is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;


public class SimpleAI : MonoBehaviour
{

    public GameObject target;
    public float rotSmooth;
    public float NormalSpeed;
    public float boostSpeed;
    public float curSpeed;
    public float deviationScale;
    [HideInInspector] public Vector3 force;
    public float MaxForceMag;
    private float forceMagnitude;
    public float slowDownScale;
    public float radius;
    public float avoidForce;
    public float avoidTime;
    public float speedStableStep;
    public float maxDriftAngle;
    public float driftAngle;
    public GameObject groundCheck;
    public GameObject forwardCheck;
    public float curVel;
    public GameObject trail0;
    public GameObject trail1;
    private Transform danger;
    private float slowdownPerlin;
    private float slowDownFactor;
    private float positionPerlinX, positionPerlinY;
    private Vector3 targetPos;
    private List<GameObject> vehicles;
    [HideInInspector]
    public bool[] checkPoints;
    public float velocityFactor;
    private float perlinInc = 0.01f;
    private float sppedIncFactor = 10f;
    public float avoidTimer;
    private float actualMax;
    private GroundCheck gc, fc;
    private Rigidbody carRB;
    private WaypointProgressTracker wpt;
    private AudioSource chainSound;
    private AudioSource collisionSound;
    private Stats aiStats;
    private bool boosting;
    public float brakeAmount;
    private bool braking;
    private float timer;
    private float startTime;
    public Animation anim;
    private bool call = true;
    // Use this for initialization
    void Awake()
    {
        aiStats = GetComponent<Stats>();
        carRB = GetComponent<Rigidbody>();
        gc = groundCheck.GetComponent<GroundCheck>();
        fc = forwardCheck.GetComponent<GroundCheck>();
        wpt = GetComponent<WaypointProgressTracker>();
        AudioSource[] aSource = GetComponents<AudioSource>();
        chainSound = aSource[0];
        // Needs at least two AudioSource components on this object. The first plays the chain
        // sound and the second the collision sound.
        collisionSound = aSource[1];
    }
    void Start()
    {
        boosting = false;
        checkPoints = new bool[4];
        // Lowering the centre of mass by one unit below the body origin makes the car harder to
        // tip over.
        carRB.centerOfMass = new Vector3(0, -1, 0);
        slowdownPerlin = Random.Range(0.1f, 101.1f);
        positionPerlinX = Random.Range(0.1f, 101.1f);
        positionPerlinY = Random.Range(0.1f, 101.1f);
        vehicles = new List<GameObject>(GameObject.FindGameObjectsWithTag("vehicle"));
        // Lists every object tagged vehicle except this one, once at Start, so vehicles spawned
        // later are not seen.
        vehicles.Remove(this.gameObject);
        // Starting this huge makes avoidTimer exceed avoidTime, so the racer begins in normal
        // following and the first RickshawCollider contact can open an avoid window.
        avoidTimer = int.MaxValue;

    }

    public void setSpeed(float normal, float boost)
    {
        this.NormalSpeed = normal;
        this.boostSpeed = boost;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        //Animate Wheel
        if (!anim.isPlaying)
        {
            anim.Play();
        }
        // On the first frame with boost the speed and trails switch on. On later frames the boost
        // drains by 10 units per second until it reaches zero, which restores NormalSpeed.
        if (aiStats.boostValue > 0)
        {
            if (!boosting)
            {
                curSpeed = boostSpeed;
                boosting = true;
                trail0.GetComponent<TrailRenderer>().enabled = true;
                trail1.GetComponent<TrailRenderer>().enabled = true;
            }
            else
            {
                aiStats.AddBoost(-1 * 10 * Time.deltaTime);
            }

        }
        else
        {
            curSpeed = NormalSpeed;
            boosting = false;
            trail0.GetComponent<TrailRenderer>().enabled = false;
            trail1.GetComponent<TrailRenderer>().enabled = false;
        }

        curVel = carRB.velocity.magnitude;
        // Volume tracks the fraction of curSpeed reached. For example, 5 out of 10 gives 0.5, and
        // anything at or above 70% holds at 0.7.
        chainSound.volume = Mathf.Clamp((curVel / curSpeed), 0, 0.7f);
        if (curVel < 0.1f)
        {
            // Requires a clip named cycle. The wheels stop turning below 0.1 units per second.
            anim["cycle"].speed = 0;
        }
        else
        {
            anim["cycle"].speed = 1;
        }
        var val = targetPos;
        val.y = this.transform.position.y;
        var direction = val - this.transform.position;
        // direction is not normalized, so a distant targetPos pulls the blended heading around
        // faster than a near one.
        Vector3 temDir = Vector3.Lerp(transform.forward, direction, Time.deltaTime * rotSmooth);
        // No turning happens before StartRace or while the car is airborne.
        if (forceMagnitude != 0 && gc.isGrounded)
        {
            transform.localRotation = Quaternion.LookRotation(temDir);
        }
        danger = null;
        float leastdistance = float.MaxValue;
        foreach (var vehicle in vehicles)
        {
            float dist = Vector3.Distance(vehicle.transform.position, this.transform.position);
            if (dist < radius && dist < leastdistance)
            {
                leastdistance = dist;
                danger = vehicle.transform;
            }
        }

        if (avoidTimer > avoidTime)
        {
            // isGrounded true means the forward ray hit, so hitInfo.collider is set here. Zeroing
            // avoidTimer opens an avoid window lasting avoidTime seconds.
            if (fc.isGrounded && fc.hitInfo.collider.tag == "RickshawCollider")
            {
                avoidTimer = 0;
                wpt.ChangeCircuit();
            }
        }
        // braking follows the forward check, so any hit on its layer ahead slows the car in
        // FixedUpdate.
        if (fc.isGrounded)
        {
            braking = true;
        }
        else
        {
            braking = false;
        }
    }

    void FixedUpdate()
    {
        if (gc.isGrounded)
        {


            // Update can zero avoidTimer, so the next grounded step skips steering and speed
            // capping. The increment at the end makes it positive again for the step after.
            if (avoidTimer > 0)
            {
                setTarget();
                Vector3 direction = (targetPos - transform.position);
                direction.Normalize();


                force = direction * forceMagnitude;
                // The multiplier drops linearly with the angle to the target's heading and is
                // clamped to 0.75..1. At 20 degrees it is 0.875, and at 40 degrees or more it is
                // 0.75.
                velocityFactor = 1f - Mathf.Abs(Vector3.Angle(carRB.velocity, target.transform.forward) / 160);
                velocityFactor = Mathf.Clamp(velocityFactor, 0.75f, 1);
                carRB.AddForce(force);
                carRB.velocity = Vector3.ClampMagnitude(carRB.velocity, curSpeed * velocityFactor);
                if (braking)
                {
                    // Each braking step keeps 96% of the velocity, so after 10 steps about 66%
                    // remains.
                    carRB.velocity *= 0.96f;
                }


            }

            Vector3 localVelocity = transform.InverseTransformVector(carRB.velocity);

            // Only the sideways part of the velocity loses 10% per step, which is about 35% left
            // after 10 steps. This stops sliding without touching forward speed.
            carRB.velocity = transform.TransformVector(new Vector3(localVelocity.x * 0.9f, localVelocity.y, localVelocity.z));
        }
        avoidTimer += Time.deltaTime;
    }
    void setTarget()
    {

        var val = Mathf.PerlinNoise(positionPerlinX, positionPerlinY) + -0.5f;
        positionPerlinX += perlinInc;
        val = (val < 0.5f ? -1 : 1) * val * deviationScale;
        // Outside the avoid window the point always tracks the target. Inside it, the point moves
        // only while the target is more than 2 units ahead in the racer's local z, and otherwise
        // the last targetPos stays.
        if (avoidTimer > avoidTime)
        {
            targetPos = target.transform.position + target.transform.right * val;
            targetPos.Set(targetPos.x, transform.position.y, targetPos.z);
        }
        else
        {
            if (transform.InverseTransformPoint(target.transform.position).z > 2f)
            {
                targetPos = target.transform.position + target.transform.right * val;
                targetPos.Set(targetPos.x, transform.position.y, targetPos.z);
            }
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag != "ground")
        {
            collisionSound.Play();
        }
    }

    public void StartRace()
    {
        // Movement starts here, because forceMagnitude is zero until this call.
        forceMagnitude = MaxForceMag;
    }

    public void setCPVisitied(int id)
    {
        // checkPoints has 4 entries, so id must be between 0 and 3, or an IndexOutOfRangeException
        // is thrown.
        this.checkPoints[id] = true;
    }
}
