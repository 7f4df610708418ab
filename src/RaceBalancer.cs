/*
 * At wake, finds the objects named player and RaceManager, reading the lap and checkpoint counts
 * from RaceManagerScript into normalizeDenom as laps times 100 plus checkpoints. Every frame it
 * starts a coroutine that, 0.8 seconds later, stores the player's progress in distance as lap
 * times 100 plus last checkpoint. For example, lap 2 at checkpoint 7 gives 207.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RaceBalancer : MonoBehaviour
{

    public enum SkillLevel
    {
        LOW,
        MID,
        HIGH
    }

    public float distance;
    public float minRange;
    SimpleAI aiRef;
    public SkillLevel aiSkill = SkillLevel.LOW;
    GameObject player;
    int laps;
    int cps;
    private float normalizeDenom = 1.0f;
    VehicleRaceLogic myVRL;
    VehicleRaceLogic playerVRL;

    void Awake()
    {
        aiRef = GetComponent<SimpleAI>();
        player = GameObject.Find("player");
        // A missing player is only logged; the GetComponent call on player further down still
        // needs it.
        if (player == null)
        {
            Debug.Log("player not found");
        }
        GameObject rm = GameObject.Find("RaceManager");
        if (rm == null)
        {
            Debug.Log("rm not found");
        }
        else
        {
            laps = rm.GetComponent<RaceManagerScript>().laps;
            cps = rm.GetComponent<RaceManagerScript>().checkPointCount;
            normalizeDenom = (laps * 100) + cps;
        }
        myVRL = GetComponent<VehicleRaceLogic>();
        playerVRL = player.GetComponent<VehicleRaceLogic>();
    }
    void Start()
    {
    }
    void Update()
    {
        StartCoroutine(ModifySpeed());

    }

    IEnumerator ModifySpeed() {
        yield return new WaitForSeconds(0.8f);
        distance = playerVRL.lap * 100 + playerVRL.lastCP;
    }




}
