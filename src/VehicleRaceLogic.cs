/*
 * Tracks one vehicle's race progress through checkpoints found by the names cp1 to cpN.
 * setCPVisited accepts only the next checkpoint in order and marks it in cpVisList. checklap adds
 * a lap once every flag is set, and runs on a 0.2 second timer in Update, as RuberBand does for
 * vehicles not named player. A coroutine clears wrongWay once the vehicle closes on the last
 * entered checkpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleRaceLogic : MonoBehaviour
{
    public int lap;
    public int cpNo;
    public float distanceToNextCP;

    public bool[] cpVisList;
    public List<GameObject> checkPoints;
    private float timer;
    private float rubberBandTimer;

    public int lastCP;
    public bool wrongWay;

    public bool visitedStart;

    public GameObject player;

    public float maxRubberBanding;
    float initNormalSpeed;
    float initBoostSpeed;

    float weight= 0.5f;

    public float temDist;

    public float cpDIfference;

    public int lastEntered;

    float lastSampledDist;

    public float lastDist = float.MinValue;

    void Start()
    {
        // A per-vehicle factor between 0.75 and 1 that scales how strongly RuberBand reacts to the
        // gap.
        weight = Random.Range(0.75f, 1.0f);

        getCPs();
        // cpNo must already be set; both getCPs and this array take their size from it.
        cpVisList = new bool[cpNo];

        // Starts with checkpoint 1 already passed, so the next expected id is 2; this needs cpNo
        // of at least 2.
        if (visitedStart)
        {
            cpVisList[1] = true;
            lastCP = 1;
        }

        lap = 0;
        if (gameObject.name != "player")
        {
            // Baseline speeds that RuberBand clamps around; they are read only for non-player
            // vehicles, which use SimpleAI.
            initNormalSpeed = GetComponent<SimpleAI>().NormalSpeed;
            initBoostSpeed = GetComponent<SimpleAI>().boostSpeed;
        }

        StartCoroutine(rightWay());
    }

    void getCPs()
    {
        checkPoints = new List<GameObject>();

        for (int i = 1; i <= cpNo; i++)
        {
            checkPoints.Add(GameObject.Find("cp"+i));
        }
    }

    void Update()
    {
        if (timer > 0.2f)
        {
            checklap();

            timer = 0;
        }
            
        if (rubberBandTimer > 0.2f && gameObject.name!="player")
        {

            RuberBand();

            rubberBandTimer = 0;
        }

        rubberBandTimer += Time.deltaTime;
        timer += Time.deltaTime;
    }

    IEnumerator rightWay()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // Distance to the checkpoint whose id equals lastEntered. wrongWay clears only when
            // this shrinks between two samples taken 0.5 seconds apart.
            temDist = Vector3.Distance(checkPoints.Find(item =>  item.GetComponent<CheckPoint>().id == lastEntered).transform.position,transform.position);
            if (wrongWay && temDist< lastDist)
            {
                wrongWay = false;
            }

            lastDist = temDist;
        }

    }
    void RuberBand()
    {
         // Gap in checkpoints, counting cpNo per lap. With cpNo 10, a player at lap 1 lastCP 3
         // (13) and this vehicle at lap 1 lastCP 1 (11) give 2, so a weight of 0.8 adds 1.6 per
         // tick. A vehicle ahead gets a negative gap.
         cpDIfference = (player.GetComponent<VehicleRaceLogic>().lap * cpNo + player.GetComponent<VehicleRaceLogic>().lastCP) - (GetComponent<VehicleRaceLogic>().lap * cpNo + GetComponent<VehicleRaceLogic>().lastCP);

        // Each speed stays between its initial value minus a quarter of maxRubberBanding and its
        // initial value plus maxRubberBanding; with maxRubberBanding 0 it stays at its initial
        // value.
        GetComponent<SimpleAI>().NormalSpeed = Mathf.Clamp( GetComponent<SimpleAI>().NormalSpeed += cpDIfference * weight, initNormalSpeed - maxRubberBanding/4, initNormalSpeed + maxRubberBanding);
        GetComponent<SimpleAI>().boostSpeed = Mathf.Clamp( GetComponent<SimpleAI>().boostSpeed += cpDIfference * weight, initBoostSpeed - maxRubberBanding/4, initBoostSpeed + maxRubberBanding);
    }

    public void reset()
    {
        cpVisList = new bool[cpNo];
        lap = 0;
        lastCP = 0;
    }

    public void setCPVisited(int id)
    {
        // Resetting the sample means the first rightWay check after entering any checkpoint cannot
        // clear wrongWay.
        lastDist = float.MinValue;
        // The next expected id is lastCP+1, wrapping to 0 after cpNo-1; with cpNo 5 and lastCP 4,
        // only id 0 is accepted.
        if (id == ((lastCP == cpNo-1) ? 0 : lastCP+1))
        {
            cpVisList[id] = true;
            lastCP = id;
            checklap();
        }
        else if(id < lastEntered)
        {
            // Going back to a lower id flags wrong way, except after the final checkpoint, where
            // the wrap to 0 is normal.
            if(lastEntered!= cpNo-1)
                wrongWay = true;
        }else if(lastEntered ==0 && id ==0)
        {
            // Entering checkpoint 0 twice in a row, when it is not the expected id, also counts as
            // wrong way.
            wrongWay = true;
        }

        lastEntered = id; 
    }

    void checklap()
    {
        bool lapComplete = true;
        // After a lap reset lastCP is 0 and cpVisList[0] is false, so a lap needs ids 1 to cpNo-1
        // and then 0, which sets the last flag.
        foreach (bool cp in cpVisList)
        {
            if (cp == false)
            {
                lapComplete = false;
            }
        }

        if (lapComplete)
        {
            cpVisList = new bool[cpNo];
            lastCP = 0;
            lap++;

            if(gameObject.name=="player")
            {
                GameObject.Find("AudioManager").GetComponents<AudioSource>()[1].Play();
    
            }


        }

        // Updated each time checklap runs, both from the 0.2 second timer and from each accepted
        // checkpoint.
        distanceToNextCP= checkPoints.Find(item => item.GetComponent<CheckPoint>().id == ((lastCP == cpNo-1) ? 0 : lastCP + 1)).transform.InverseTransformPoint(transform.position).z;
    }
}
