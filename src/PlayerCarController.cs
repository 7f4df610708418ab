/*
 * Drives the player's vehicle once StartRace sets raceStarted. Update reads the Input_P component
 * and settles the boost, brake, drift and reverse flags, along with sound, trails, HUD text and
 * skid marks. FixedUpdate then turns those flags and the force and currentSpeed values into forces
 * on the Rigidbody, so each physics step uses whatever Update last chose. Grounding comes from
 * child GroundCheck components, and the code indexes the first three, so at least three must
 * exist. Boost energy is kept in the Stats component and drains while boosting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCarController : MonoBehaviour {

    public Animation anim;

    public PhysicMaterial wheelPhyMat;
	public GameObject trail0;
	public GameObject trail1;
    public float skipTime;
    private float skipTimeCounter;

    public GameObject inputManager;
    public float maxSteerAngle;
    private Vector3 velDir;

	public float maxForce;
	public float normalSpeed;
	private float currentSpeed;

	public float normalSteerSens;
	public float DriftSteerSens;

	public float maxDriftAngle;
	public float brakingFactor;

	[HideInInspector]
	public Input_P steerInput;

	public GameObject boostMeter;
	private Image boostMeterUI;

    public float boostSpeed;
    public float boostForce;
    public float steerAngle;

    public float velocity;
    private float temMaxForce;
    private bool boosting;
    private float temMaxSpeed;

    private float force;
    private float reverseForce;

    private Rigidbody carRB;

    private TextMesh hudText;


    

    private Vector3 steerDirection;
    private float angle;

    private GroundCheck[] gcs;

    private bool isDrifting;
    private bool braking;

    private Vector3 lastRot;
    private Vector3 invTranVector;


	private bool playingChainSound;
	private AudioSource chainSound;
    private AudioSource collisionSound;
	private AudioSource skid;
	private AudioSource boostSound;
 

	private Stats stats;
	public bool raceStarted;
	public bool reversing = false;

	private bool calcTarget = true;

	public float normalMaxAngularVelocity;
	public float driftMaxAngularVelocity;

	public float normalStiffness;
	public float driftStiffness;

	private float brakeDriftFactor = 100.0f;

	public Material defaultMat;
	public GameObject skidmark;
	public GameObject frontTireSkidPos;

	public float brakeFriction;

	public Text instruction;
    private bool isBangla;
    public Font engf;
	private VehicleRaceLogic vhl;
	// Use this for initialization
	void Awake () {
        // With English chosen, the instruction text switches to the engf font; otherwise it keeps
        // the font set in the scene.
        isBangla = PlayerPrefs.GetInt("isBangla") == 1 ? true : false;
		vhl = GetComponent<VehicleRaceLogic>();
		if(!isBangla)
        {
			instruction.font = engf;
		}
		boostMeterUI = boostMeter.GetComponent<Image>();
		stats = GetComponent<Stats>();
        hudText = GetComponentInChildren<TextMesh>();
        carRB = GetComponent<Rigidbody>();
		steerInput = inputManager.GetComponent<Input_P>();
		steerInput.SetMaxOutTime(0.001f, 0.5f);
		steerDirection = transform.forward;
        gcs = GetComponentsInChildren<GroundCheck>();
		isDrifting = false;
		// Puts the centre of mass one unit below the body's origin, which lowers the point that
		// forces and torques act around.
		carRB.centerOfMass = new Vector3 (0.0f, -1.0f, 0.0f);
        skipTimeCounter = 0;
   
		// Expects at least four AudioSource components on this object, in the order chain,
		// collision, skid, boost.
		AudioSource[] aud = GetComponents<AudioSource>();
		chainSound = aud[0];
        collisionSound = aud[1];
		skid = aud[2];
		boostSound = aud[3];
		chainSound.Play ();
		// Copied once here, so later changes to maxForce, such as the tutorial setting it to zero,
		// leave reversing force unchanged.
		reverseForce = maxForce;
		anim.Stop();
    }

	// Update is called once per frame
	void Update () {
		if (!raceStarted) {
			return;
		}

        if (!anim.isPlaying)
        {
            anim.Play();
        }
		if (vhl.wrongWay) {
			if(instruction!=null){
                instruction.text = isBangla ? "fzj c_" :"Wrong Way";
			}
		} else {
			if(instruction!=null){
				instruction.text = string.Empty;
			}
		}


		velocity = carRB.velocity.magnitude;

		// Volume follows speed relative to normalSpeed, capped at 0.7; for example, velocity 5
		// with normalSpeed 10 gives 0.5.
		chainSound.volume = Mathf.Clamp (velocity/normalSpeed,0.0f,0.7f);
		boostMeterUI.fillAmount = stats.boostValue/100.0f;
		
		if (velocity < 0.1f) {
			anim ["cycle"].speed = 0.0f;
		}else{
			anim["cycle"].speed = 1.0f;
		}
     
		// Boosting only begins with some boost left, then drains 20 per second, so a full 100
		// lasts five seconds.
		if (steerInput.boosting) {
			if(!boosting && stats.boostValue >0){
				boosting = true;
				if(!boostSound.isPlaying)
				boostSound.Play();
			}
			if(boosting){
				stats.AddBoost(-20.0f* Time.deltaTime);
				// AddBoost does not clamp, so the value usually drops below zero instead of
				// hitting exactly zero; the check below then clears the input flag, and the next
				// frame's else branch ends boosting.
				if(stats.boostValue==0.0f){
					boosting = false;
				}
			}
			if(stats.boostValue <= 0.0f)
				steerInput.boosting = false;
			
		} else {
			boosting = false;
			if(boostSound.isPlaying)
				boostSound.Stop();
		} 


		if (boosting) {
			currentSpeed = boostSpeed;
			force = boostForce;
			trail0.GetComponent<TrailRenderer>().enabled = true;
			trail1.GetComponent<TrailRenderer>().enabled = true;
		
			trail0.GetComponent<TrailRenderer>().material = defaultMat;
			trail1.GetComponent<TrailRenderer>().material = defaultMat;
		}
		else{
			currentSpeed = normalSpeed;
			force = maxForce;
			trail0.GetComponent<TrailRenderer>().enabled = false;
			trail1.GetComponent<TrailRenderer>().enabled = false;
		}
		// Braking cancels a boost both here and in the input component, so the boost does not
		// resume when the brake is released.
		if(steerInput.GetKey("brake")){
			braking = true;
			brakeDriftFactor = 150.0f;
			if(boosting){
				steerInput.boosting = false;
				boosting = false;
			}
		}
		else {
			braking=false;
			brakeDriftFactor = 100.0f;
		}

		if (braking && !reversing) {
			// While braking forward above 0.2 speed with all three ground checks grounded, three
			// skid marks are spawned every frame, each facing the direction of travel.
			if(carRB.velocity.magnitude>0.2f && gcs[0].isGrounded && gcs[1].isGrounded && gcs[2].isGrounded){
			Instantiate(skidmark,trail0.transform.position,Quaternion.LookRotation(carRB.velocity));
			Instantiate(skidmark,trail1.transform.position,Quaternion.LookRotation(carRB.velocity));
			Instantiate(skidmark,frontTireSkidPos.transform.position,Quaternion.LookRotation(carRB.velocity));
				if(!(skid.isPlaying))
					skid.Play ();
			}
			else{
				if(skid.isPlaying)
				skid.Pause();
			}
		} else {
			if(skid.isPlaying)
				skid.Pause();
		}


		if (gcs[0].isGrounded || gcs [1].isGrounded || gcs[2].isGrounded)
        {

            if (steerInput.GetKeyDown(KeyCode.Space))
            {
                isDrifting = true;
            }
            else if (steerInput.GetKeyUp(KeyCode.Space))
            {
                isDrifting = false;
            }
        }
        
		// Holding the brake slows the vehicle first; once speed falls below 0.1 it switches to
		// reversing until the brake is released.
		if (carRB.velocity.magnitude < 0.1f && braking) {
			wheelPhyMat.dynamicFriction = 0.0f;
			reversing = true;
		}
		if (!braking) {
			reversing = false;
		}

    }

    void FixedUpdate()
    {
		if (!raceStarted) {
			return;
		}
		// Forward braking raises wheel friction and uses the drift angular-velocity limit; every
		// other case, reversing included, uses low friction and the normal limit.
		if (braking && !reversing) {
			wheelPhyMat.dynamicFriction = brakeFriction;
			carRB.maxAngularVelocity = driftMaxAngularVelocity;

		} else {
			wheelPhyMat.dynamicFriction = 0.1f;
			carRB.maxAngularVelocity = normalMaxAngularVelocity;

		}

		// Torque is applied only when the speed, truncated to an int, is at least 1. Touch input
		// uses the raw axis, and steering is mirrored while reversing; with no steering and all
		// wheels grounded, spin is cancelled.
		if (((int)carRB.velocity.magnitude) > 0 && steerInput.GetAxisRaw ("Horizontal")!=0.0f) {
			carRB.AddTorque(transform.up * Time.deltaTime * 50.0f * (steerInput.touchInput?steerInput.GetAxisRaw ("Horizontal"):steerInput.GetAxis("Horizontal")) * (reversing ? -1 : 1), ForceMode.VelocityChange);
		} else if (gcs [0].isGrounded && gcs [1].isGrounded && gcs [2].isGrounded) {
			carRB.angularVelocity = Vector3.zero;
		}
		if(reversing){
			// Reversing pushes backward whatever the vertical input is.
			carRB.AddForce(transform.forward*reverseForce*-1);
		}
		else if (steerInput.GetAxisRaw ("Vertical") != 0.0f) {
			if( gcs [0].isGrounded || gcs [1].isGrounded || gcs [2].isGrounded ) {
				if(!braking){
					// currentSpeed equals boostSpeed while boosting, so both branches cap the
					// drive at the same speed.
					if((!boosting && carRB.velocity.magnitude<currentSpeed) || (boosting && carRB.velocity.magnitude<boostSpeed))
						carRB.AddForce (transform.forward * force * steerInput.GetAxisRaw ("Vertical"));
				}
			}
		} 

		// Turns the velocity direction toward the vehicle's forward direction by deltaTime times
		// stiffness, then restores the speed. A 0.02 step with stiffness 5 gives a blend of 0.1.
		// Blending two different unit vectors gives a shorter vector, so a little speed is lost
		// while sliding. Braking uses driftStiffness, and reversing is skipped.
		if (gcs [0].isGrounded && gcs [1].isGrounded && gcs [2].isGrounded) {
			if(!braking){
				float speed = carRB.velocity.magnitude;
				Vector3 velDir = carRB.velocity.normalized;
				Vector3 targetDir = transform.forward;
				Vector3 correctedVelocity = Vector3.Lerp (velDir, targetDir, Time.deltaTime * normalStiffness);
				correctedVelocity = correctedVelocity * speed;
				carRB.velocity = correctedVelocity;
			}else if (!reversing){
				float speed = carRB.velocity.magnitude;
				Vector3 velDir = carRB.velocity.normalized;
				Vector3 targetDir = transform.forward;
				Vector3 correctedVelocity = Vector3.Lerp (velDir, targetDir, Time.deltaTime * driftStiffness);
				correctedVelocity = correctedVelocity * speed;
				carRB.velocity = correctedVelocity;
			}
		}

		if (steerInput.GetAxisRaw ("Horizontal") == 0.0f && steerInput.GetAxisRaw ("Vertical") == 0.0f) {
			steerDirection = transform.forward;
		}

		if (reversing) {
			// Reverse speed is held to at most 8.
			carRB.velocity = Vector3.ClampMagnitude(carRB.velocity,8.0f);
				}

    }
	public void StartRace(){
		raceStarted = true;
	}
    void OnCollisionEnter(Collision col)
    {
        // Hits on objects tagged ground are silent, and a sound already playing is not restarted.
        if (col.gameObject.tag != "ground" && !collisionSound.isPlaying)
        {
            collisionSound.Play();
        }
    }
}
