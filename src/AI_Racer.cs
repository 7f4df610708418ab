/*
 * Drives a physics racer that follows a target object at a drifting sideways offset and steers
 * round obstacles seen by named child sensors. Update turns the body toward its velocity and sets
 * aiMind from the lfs and rfs sensors. About every 0.05 seconds it rebuilds targetPos through
 * setTarget, which in the AVOID state has findEvadeTarget scan sideways for a clear gap, and then
 * lets avoidSideCol shift that point away from the ls or rs sensors. FixedUpdate reads the shared
 * targetPos and, only while GroundCheck reports ground, pushes the Rigidbody toward it and caps
 * its speed by how well the velocity lines up with the target's forward.
 */
using UnityEngine;

public class AI_Racer : MonoBehaviour
{
    public GameObject casterPos;
    public float rotSmooth;
    private float slowDownFactor;
    public float slowDownScale;

    //to maintain movement
    public GameObject target;
    public float forceMagnitude;
    public float maxSpeed;
    public float deviationScale;
    private Vector3 temDir;
    /// <summary>
    /// Point the racer is pushed toward. setTarget and avoidSideCol write it in Update on each AI
    /// tick, and FixedUpdate reads it, so physics steps between ticks reuse the last value.
    /// </summary>
    private Vector3 targetPos;
    public SensorManager sensorManager;
    public float marginH, marginV;
    private float perlinInc = 0.01f;
    private float slowdownPerlin = 0.01f;
    private float velocityFactor;
    private AI_State aiMind;
    private float AiTimer;
    /// <summary>
    /// Random Perlin start coordinates, picked in Start, so each racer follows its own lateral
    /// offset curve.
    /// </summary>
    private float positionPerlinX, positionPerlinY;
    private GroundCheck gc;
    void Start()
    {
        this.aiMind = AI_State.NORMAL;
        // sensorManager and gc are fetched here, so Update and FixedUpdate need both components to
        // exist somewhere in this object's children.
        this.sensorManager = GetComponentInChildren<SensorManager>();
        this.positionPerlinX = Random.Range(0.1f, 101.1f);
        this.positionPerlinY = Random.Range(0.1f, 101.1f);
        gc = GetComponentInChildren<GroundCheck>();
    }

    void Update()
    {
        // Blends the facing a little toward the direction of travel each frame. Copying forward's
        // own y back in keeps the vertical part of the facing as it was, so only the horizontal
        // heading follows the velocity.
        temDir = Vector3.Lerp(transform.forward, GetComponent<Rigidbody>().velocity.normalized, Time.deltaTime * rotSmooth);
        temDir.y = transform.forward.y;
        transform.forward = temDir;
        // Perlin noise walked along one axis gives a smooth value, clamped to 0.7..1 and then
        // scaled by slowDownScale.
        slowDownFactor = Mathf.Clamp(Mathf.PerlinNoise(0.09f, slowdownPerlin += perlinInc), 0.7f, 1);
        slowDownFactor *= slowDownScale;
        // AVOID is set only when a front sensor's hit object lies within 5 units. A hit farther
        // away leaves aiMind as it was, and only a frame with no hit on either sensor resets it to
        // NORMAL.
        if (sensorManager.GetRayCast("lfs").HitInfo.collider != null || sensorManager.GetRayCast("rfs").HitInfo.collider != null)
        {
            if (sensorManager.GetRayCast("lfs").HitInfo.collider != null &&
                Vector3.Distance(sensorManager.GetRayCast("lfs").HitInfo.collider.GetComponent<Transform>().position, transform.position) < 5f)
            {
                this.aiMind = AI_State.AVOID;
            }
            if (sensorManager.GetRayCast("rfs").HitInfo.collider != null &&
                Vector3.Distance(sensorManager.GetRayCast("rfs").HitInfo.collider.GetComponent<Transform>().position, transform.position) < 5f)
            {
                this.aiMind = AI_State.AVOID;
            }
        }
        else
        {
            this.aiMind = AI_State.NORMAL;
        }

        // The timer only grows on frames without a decision and is zeroed after one, so decisions
        // run roughly every 0.05 seconds plus a frame.
        if (AiTimer > 0.05f)
        {
            setTarget();
            // Runs after setTarget so the side-wall shift applies to the freshly chosen point
            // rather than being overwritten by it.
            avoidSideCol();
            AiTimer = 0;
        }
        else
        {
            AiTimer += Time.deltaTime;
        }


        Debug.DrawRay(transform.position, targetPos - transform.position, Color.white);
    }

    void FixedUpdate()
    {   
        // Normalizing makes the pushing force equal forceMagnitude whatever the distance to
        // targetPos. If targetPos sits on the racer, Unity's Normalize yields zero and no force is
        // added.
        Vector3 direction = (targetPos - transform.position);
        direction.Normalize();
        Vector3 force = direction * forceMagnitude;

        // The angle between the velocity and the target's forward, mapped to 0..1 and raised to
        // 0.7, becomes a speed multiplier. At 0 degrees it is 1, at 90 degrees it is 1 - 0.5^0.7 ≈
        // 0.38, and at 180 degrees it is 0.
        velocityFactor = 1f - Mathf.Pow(Mathf.Abs(Vector3.Angle(GetComponent<Rigidbody>().velocity, target.transform.forward) / 180), 0.7f);

        if (gc.isGrounded)
        {
            GetComponent<Rigidbody>().AddForce(force);
            // The speed is capped after each push. For example, with maxSpeed 20 and the velocity
            // 90 degrees off the target's heading, the cap is about 7.7.
            GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody>().velocity, maxSpeed * velocityFactor);
        }
    }
    /// <summary>
    /// Sets the target position
    /// Normal: Moves side by side with the target
    /// Avoid: Moves laterally
    /// </summary>
    void setTarget()
    {
        float val = 0;
        switch (aiMind)
        {

            case AI_State.NORMAL:
                // Perlin minus 0.5 lies around -0.5..0.5, so the ternary multiplies by -1 for
                // almost every value. With noise 0.8 and deviationScale 4, for example, val
                // becomes 0.3, then -0.3 * 4 = -1.2, which places the point 1.2 units along the
                // target's left.
                val = Mathf.PerlinNoise(positionPerlinX, positionPerlinY) + -0.5f;
                positionPerlinX += perlinInc;
                val = (val < 0.5f ? -1 : 1) * val * deviationScale;
                this.targetPos = target.transform.position + target.transform.right * val;
                // Keeps the racer's own height so the push toward the point has no vertical lean
                // from the target's height.
                this.targetPos.Set(this.targetPos.x, transform.position.y, this.targetPos.z);
                break;

            case AI_State.AVOID:
                // This value starts as the racer's position scaled by float.MaxValue and is
                // replaced only when lfs reports a hit.
                Vector3 evadeTargetLeft = transform.position * float.MaxValue;
                if (sensorManager.GetRayCast("lfs").HitInfo.collider != null)
                {
                    // Scans for a gap on both sides of the caster, with 1 toward its right and -1
                    // toward its left, and keeps whichever found point is nearer the racer.
                    Vector3 evadeTargetLeftLeft = findEvadeTarget(1, sensorManager.GetRayCast("lfs").HitInfo, sensorManager.GetRayCast("lfs").HitInfo.distance);
                    Vector3 evadeTargetLeftRight = findEvadeTarget(-1, sensorManager.GetRayCast("lfs").HitInfo, sensorManager.GetRayCast("lfs").HitInfo.distance);
                    if (Vector3.Distance(transform.position, evadeTargetLeftLeft) < Vector3.Distance(transform.position, evadeTargetLeftRight))
                    {
                        evadeTargetLeft = evadeTargetLeftLeft;
                    }
                    else
                    {
                        evadeTargetLeft = evadeTargetLeftRight;
                    }

                }

                Vector3 evadeTargetRight = transform.position * float.MaxValue;
                if (sensorManager.GetRayCast("rfs").HitInfo.collider != null)
                {
                    Vector3 evadeTargetRightLeft = findEvadeTarget(1, sensorManager.GetRayCast("rfs").HitInfo, sensorManager.GetRayCast("rfs").HitInfo.distance);
                    Vector3 evadeTargetRightRight = findEvadeTarget(-1, sensorManager.GetRayCast("rfs").HitInfo, sensorManager.GetRayCast("rfs").HitInfo.distance);
                    if (Vector3.Distance(transform.position, evadeTargetRightLeft) < Vector3.Distance(transform.position, evadeTargetRightRight))
                    {
                        evadeTargetRight = evadeTargetRightLeft;
                    }
                    else
                    {
                        evadeTargetRight = evadeTargetRightRight;
                    }

                }

                // Of the left-sensor and right-sensor candidates, the one nearer the racer becomes
                // the new targetPos.
                if(Vector3.Distance(transform.position, evadeTargetLeft) < Vector3.Distance(transform.position, evadeTargetRight))
                {
                    this.targetPos = evadeTargetLeft;
                }
                else
                {
                    this.targetPos = evadeTargetRight;
                }
                
                break;

            // OVERTAKE leaves targetPos unchanged.
            case AI_State.OVERTAKE:

                break;

        }
    }

    Vector3 findEvadeTarget(int dir, RaycastHit hitInfo, float targetDist)
    {

        // Returned unchanged when the scan finds no gap, so the racer keeps its previous target.
        Vector3 resultTarget = this.targetPos;
        Vector3 outOfBoundStartPos = new Vector3(0, transform.InverseTransformPoint(transform.position).y, 0);
        float lateralDistDelta = 0.2f;
        float lateralMaxDistEval = 10f;
        RaycastHit hitInf;
        hitInf = new RaycastHit();
        float j;
        // Steps the start of a forward probe sideways from casterPos in 0.2-unit steps, from 0 up
        // to 10 units, on the side given by dir.
        for (j = 0; j <= lateralMaxDistEval; j += lateralDistDelta)
        {
            // If the forward ray at this offset still hits something within targetDist, the lane
            // is blocked and the next offset is tried.
            if (Physics.Raycast(casterPos.transform.position + casterPos.transform.right * dir * (j),
                casterPos.transform.TransformDirection(Vector3.forward), out hitInf, targetDist))
            {
                continue;
            }

            float lateralDist = 0;
            Debug.DrawRay(casterPos.transform.position + casterPos.transform.right * dir * (j),
                casterPos.transform.TransformDirection(Vector3.forward) * targetDist, Color.red);

            RaycastHit hitInfoRay;
            // At the far end of a clear lane, rays cast left and right up to marginH each add the
            // measured free width, or marginH when nothing is hit.
            if (Physics.Raycast(casterPos.transform.position + casterPos.transform.right * dir * (j) +
                casterPos.transform.forward * targetDist,
                casterPos.transform.right * -1, out hitInfoRay, marginH))
            {
                Debug.DrawRay(casterPos.transform.position + casterPos.transform.right * dir * (j) +
                casterPos.transform.forward * targetDist,
             casterPos.transform.right * -1 * hitInfoRay.distance, Color.cyan, 0.2f);
                lateralDist += hitInfoRay.distance;
            }
            else
            {
                Debug.DrawRay(casterPos.transform.position + casterPos.transform.right * dir * (j) +
    casterPos.transform.forward * targetDist,
 casterPos.transform.right * -1 * this.marginH, Color.cyan, 0.2f);
                lateralDist += this.marginH;
            }

            if (Physics.Raycast(casterPos.transform.position + casterPos.transform.right * dir * (j) +
                casterPos.transform.forward * targetDist,
                casterPos.transform.right * 1, out hitInfoRay, marginH))
            {
                Debug.DrawRay(casterPos.transform.position + casterPos.transform.right * dir * (j) +
    casterPos.transform.forward * targetDist,
 casterPos.transform.right * 1 * hitInfoRay.distance, Color.cyan, 0.2f);
                lateralDist += hitInfoRay.distance;
            }
            else
            {
                Debug.DrawRay(casterPos.transform.position + casterPos.transform.right * dir * (j) +
casterPos.transform.forward * targetDist,
casterPos.transform.right * 1 * marginH, Color.cyan, 0.2f);
                lateralDist += this.marginH;
            }

            // A full 2 * marginH means neither side ray hit anything. With marginH 1.5, for
            // example, a left wall at 0.9 gives 0.9 + 1.5 = 2.4 < 3, so the scan moves on, and
            // only a lane with 3 free units stops it.
            if (lateralDist < 2 * this.marginH)            
                continue;
            
            break;
        }
        // When the loop runs out, j ends above lateralMaxDistEval and this branch is skipped.
        if (j < lateralMaxDistEval)
        {

            // The evade point is targetDist ahead of casterPos along its forward, moved j units to
            // the chosen side.
            resultTarget = casterPos.transform.position + casterPos.transform.right * dir * (j)
                + casterPos.transform.forward * targetDist;
            Debug.DrawRay(resultTarget, Vector3.up * 20, Color.black);
        }

        return resultTarget;

    }

    /// <summary>
    /// checks boundary collison
    /// </summary>
    void avoidSideCol()
    {
        // Boundaries on both sides only trim the speed factor; with one side hit, the target
        // shifts 2 units away in local x.
        if (sensorManager.GetRayCast("ls").HitInfo.collider != null &&
            sensorManager.GetRayCast("rs").HitInfo.collider != null)
        {
            velocityFactor -= 0.02f;
        }
        else if (sensorManager.GetRayCast("ls").HitInfo.collider != null)
        {
            // In local space +x is the racer's own right, so the shift follows its heading. A
            // local target of (1, 0, 8), for example, becomes (3, 0, 8) before it is turned back
            // into world space.
            Vector3 withRespectToLocal = transform.InverseTransformPoint(targetPos);
            withRespectToLocal.x += 2f;
            targetPos = transform.TransformPoint(withRespectToLocal);
        }
        else if (sensorManager.GetRayCast("rs").HitInfo.collider != null)
        {
            Vector3 withRespectToLocal = transform.InverseTransformPoint(targetPos);
            withRespectToLocal.x -= 2f;
            targetPos = transform.TransformPoint(withRespectToLocal);
        }
    }

}
