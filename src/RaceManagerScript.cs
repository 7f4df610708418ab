/*
 * Runs one race in the scene. Awake sets the HUD fonts, gathers every object tagged vehicle and
 * reads the lap count, chosen vehicle and difficulty from PlayerPrefs. It then builds the player's
 * car and sets each racer's speeds. Update runs a countdown from an accumulated timer, with one
 * beep per step, and after countdown seconds sends StartRace to every racer. During the race it
 * re-sorts a copy of the racer list about every tenth of a second to show the player's position
 * and lap. It shows the result once the player's completed laps reach laps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceManagerScript : MonoBehaviour
{
    public float playerBaseSpeed;
    public int curVeh;
    public int checkPointCount;
    
    /// <summary>
    /// Filled by saveInitial in the same order as racers, so index i here belongs to racers[i], as
    /// does index i of initialRot.
    /// </summary>
    private List<Vector3> initialPos;
    private List<Quaternion> initialRot;
    
    public GameObject finish;

    public float countdown;

    public GameObject player;
    public List<GameObject> racers;

    /// <summary>
    /// A separate copy of racers, so sorting it for standings leaves racers, and its match with
    /// initialPos and initialRot, unchanged.
    /// </summary>
    public List<GameObject> sortedRacers;
    RacerSorter racerSorter = new RacerSorter();

    public int laps;

    public GameObject countdownHud;
    /// <summary>
    /// False during the countdown; once true, Update switches from the countdown branch to position
    /// tracking.
    /// </summary>
    private bool raceStarted;
    private float timer;
    private float posTimer;
    public Text hud;
    public Text hud_s;
    private bool raceover;
    public Text resultText;

    public List<GameObject> userVehicles;

    public Button brakeButton;

    public GameObject audioManager;
    /// <summary>
    /// Counts countdown beeps already played, so each beep fires once even though its branch of
    /// Update runs every frame.
    /// </summary>
    int ringCount;

    /// <summary>
    /// In hard difficulty this is written into maxRubberBanding on the randomly picked rivals, and
    /// is also checked so a rival is not picked twice.
    /// </summary>
    public float maxRuberbandValue;
    public Font engFont;
    bool isBangla;

    public float maxRubberBandSpeed;

    void Awake()
    {
        // Restores normal time so that Time.deltaTime, which drives the countdown timer, advances
        // at real speed.
        Time.timeScale = 1;
        // A missing key defaults to 0, which takes the path that swaps in engFont and the English
        // labels.
        isBangla = (PlayerPrefs.GetInt("isBangla", 0) == 1) ? true : false;

        if(!isBangla)
        {
            countdownHud.GetComponent<Text>().font = engFont;
            hud.font = engFont;
            hud_s.font = engFont;

            // Labels for the two HUD rows that setPos fills in: position first, then lap.
            hud_s.text = "Pos \nLap";
        }

        // Every tagged vehicle, player included, becomes a racer; the player is later told apart
        // only by the object name player.
        racers = new List<GameObject>(GameObject.FindGameObjectsWithTag("vehicle"));
        sortedRacers = new List<GameObject>(racers);
        initialPos = new List<Vector3>();
        initialRot = new List<Quaternion>();
        // Defaults to 2 laps when none has been stored.
        laps = PlayerPrefs.GetInt("lapCount", 2);

        setVehicle();
        setDifficulty();
        
    }

    void setVehicle()
    {
        // Falls back to the first userVehicles entry's name when no choice is stored; the stored
        // name must match an entry's name for Find to return a prefab.
        string vehicleName = PlayerPrefs.GetString("vehicle", userVehicles[0].name);
        GameObject vehicle = userVehicles.Find(item =>  item.name == vehicleName);


        GameObject newVehicle  = Instantiate(vehicle);
        newVehicle.transform.SetParent(player.transform);
        // Places the new body as a child of player, lowered 0.65 units and turned 90 degrees about
        // Y.
        newVehicle.transform.localPosition = new Vector3(0, -0.65f, 0);
        newVehicle.transform.localRotation = Quaternion.Euler(0, 90, 0);

        // The prefab must have children at Steering/wheelF, wheelLB, wheelRB and Steering; if one
        // is missing, Find returns null and the .gameObject access throws.
        player.GetComponent<WheelRotation>().wheelF  = newVehicle.transform.Find("Steering/wheelF").gameObject;
        player.GetComponent<WheelRotation>().wheelBL  = newVehicle.transform.Find("wheelLB").gameObject;
        player.GetComponent<WheelRotation>().wheelBR  = newVehicle.transform.Find("wheelRB").gameObject;
        player.GetComponent<WheelRotation>().steering  = newVehicle.transform.Find("Steering").gameObject;
    }

    void setDifficulty()
    {
        // Defaults to E. Only E and H change speeds; any other value leaves every racer's speeds
        // as they were.
        string gameDifficulty = PlayerPrefs.GetString("difficulty","E");

        Debug.Log("difficulty: " + gameDifficulty);

        if(gameDifficulty == "E")
        {
            player.GetComponent<PlayerCarController>().normalSpeed = playerBaseSpeed;
            player.GetComponent<PlayerCarController>().boostSpeed = playerBaseSpeed + 15;

            foreach (GameObject racer in racers)
            {
                if (racer.name != "player")
                {
                    // Easy: each rival gets a normal speed between base-3 and base+5 and a boost
                    // between base+14 and base+16. With a base of 30 that gives 27 to 35 and 44 to
                    // 46, against the player's 30 and 45.
                    racer.GetComponent<SimpleAI>().setSpeed(Random.Range(playerBaseSpeed-3,playerBaseSpeed+5), Random.Range(playerBaseSpeed+14,playerBaseSpeed+16));
                    // Only the racer named player starts with a boost value of 20; rivals start at
                    // 0.
                    racer.GetComponent<Stats>().boostValue = 0f;
                }
                else
                    racer.GetComponent<Stats>().boostValue = 20f;


                
            }
        }
        else if(gameDifficulty == "H")
        {
            player.GetComponent<PlayerCarController>().normalSpeed = playerBaseSpeed;
            player.GetComponent<PlayerCarController>().boostSpeed = playerBaseSpeed + 13;

            // Integer Random.Range excludes its upper bound, so 2 or 3 rivals get rubber banding.
            var rivalsToBand=Random.Range(2,4);
            while(rivalsToBand>0)
            {
                // Indices 0 to 4 assume at least five racers. If fewer than rivalsToBand rivals are
                // eligible, this loop never ends.
                var i = Random.Range(0,5);

                // The second check stops one rival being counted twice; the loop keeps drawing
                // until enough distinct rivals are picked.
                if(racers[i].name != "player" && racers[i].GetComponent<VehicleRaceLogic>().maxRubberBanding != maxRuberbandValue)
                {
                    racers[i].GetComponent<VehicleRaceLogic>().maxRubberBanding = maxRuberbandValue;
                    rivalsToBand--;
                }

            }

            foreach (GameObject racer in racers)
            {
                if (racer.name != "player")
                {
                    // Hard: rivals get a normal speed between base+1 and base+8 and a boost
                    // between base+13 and base+20, while the player's boost is only base+13.
                    racer.GetComponent<SimpleAI>().setSpeed(Random.Range(playerBaseSpeed + 1, playerBaseSpeed + 8), Random.Range(playerBaseSpeed + 13, playerBaseSpeed + 20));
                    racer.GetComponent<Stats>().boostValue = 0f;
                }
                else
                    racer.GetComponent<Stats>().boostValue = 20f;

                



            }
        }
    }
    void Start()
    {

    }

    void Update()
    {

        // Keeps counting after the start as well, but only the countdown branch reads it.
        timer += Time.deltaTime;

        if (!raceStarted)
        {

            // The countdown is split into quarters. With countdown 4, a timer below 1 shows 3,
            // below 2 shows 2, below 3 shows 1 and below 3.8 shows GO!. Above 4 the race starts,
            // and GO! stays on screen in between.
            if (timer < countdown / 4)
            {
                if(isBangla)
                {
                    countdownHud.GetComponent<Text>().text = "৩";

                }
                else
                {
                    countdownHud.GetComponent<Text>().text = "3";

                }

                // AudioSource index 1 on audioManager is played for each number; index 2 is played
                // for GO.
                if(ringCount ==0)
                {
                    audioManager.GetComponents<AudioSource>()[1].Play();
                    ringCount++;
                }
                    
            }
            else if (timer < (countdown / 4) * 2)
            {
                
                if (isBangla)
                {
                    countdownHud.GetComponent<Text>().text = "২";

                }
                else
                {
                    countdownHud.GetComponent<Text>().text = "2";

                }

                if (ringCount ==1)
                {
                    audioManager.GetComponents<AudioSource>()[1].Play();
                    ringCount++;
                }
                    
            }
            else if (timer < (countdown / 4) * 3)
            {
                
                if (isBangla)
                {
                    countdownHud.GetComponent<Text>().text = "১";

                }
                else
                {
                    countdownHud.GetComponent<Text>().text = "1";

                }

                if (ringCount == 2)
                {
                    audioManager.GetComponents<AudioSource>()[1].Play();
                    ringCount++;
                }
                    
            }
            else if (timer < (countdown / 4) * 3.8f)
            {
                

                if (!isBangla)
                {
                    countdownHud.GetComponent<Text>().text = "GO!";

                }
                else
                {
                    countdownHud.GetComponent<Text>().text = "যাও!";

                }

                if (ringCount == 3)
                {
                    audioManager.GetComponents<AudioSource>()[2].Play();
                    ringCount++;
                }
                    
            }
            else if (timer > countdown)
            {
                countdownHud.GetComponent<Text>().text = string.Empty;
                countdownHud.GetComponent<Text>().resizeTextForBestFit=true;
                // Setting raceStarted right away makes this branch run once; from the next frame
                // Update does position tracking.
                StartRace();
                raceStarted = true;
            }
        }

        else
        {
            // Refreshes standings about every 0.1 seconds rather than every frame, since each sort
            // comparison makes several GetComponent calls.
            if (posTimer > 0.1f)
            {
                setPos();

                posTimer = 0;
            }
            else
            {
                posTimer += Time.deltaTime;
            }

        }
    }

    /// <summary>
    /// Records each racer's starting pose. This must run before resetToInitial, which reads these
    /// lists by racer index.
    /// </summary>
    void saveInitial()
    {
        foreach (GameObject racer in racers)
        {
            initialPos.Add(racer.transform.position);
            initialRot.Add(racer.transform.rotation);
        }
    }

    /// <summary>
    /// Clears raceStarted so Update goes back to its countdown branch; timer and ringCount keep
    /// their current values.
    /// </summary>
    void resetToInitial()
    {
        raceStarted = false;
        for (int i = 0; i < racers.Count; i++)
        {
            racers[i].GetComponent<Transform>().position = initialPos[i];
            racers[i].GetComponent<Transform>().rotation = initialRot[i];
            // SendMessage calls resetAll on whichever components of the racer define it.
            racers[i].SendMessage("resetAll");
        }
    }

    void StartRace()
    {
        for (int i = 0; i < racers.Count; i++)
        {
            // Each racer receives StartRace through SendMessage, which reaches any of its
            // components that define that method.
            racers[i].SendMessage("StartRace");
        }
    }

    void setPos()
    {
        // After sorting the leader is at index 0, so the player's position is its index plus one.
        sortedRacers.Sort(racerSorter);

        int pos = sortedRacers.IndexOf(player) + 1;

        // lap counts completed laps from 0, so with laps 2 the second completed lap gives 3 > 2.
        // raceover makes finishRace run once, and the return skips the HUD update.
        if(!raceover && player.GetComponent<VehicleRaceLogic>().lap+1 > laps)
        {
            raceover = true;
            finishRace();

            return;
        }

        if(!hud_s.enabled)
        {
            hud_s.enabled = true;
        }

        // Example: a player third of five, with lap index 0 and 2 laps, sees 3/5 on the first line
        // and 1/2 on the second.
        hud.text = pos + "/" + sortedRacers.Count + "\n" + (player.GetComponent<VehicleRaceLogic>().lap + 1) + "/" + laps;
    }

    void finishRace()
    {
        // Disables the AutoCam on the object named MultipurposeCameraRig, then shows the result
        // screen.
        GameObject.Find("MultipurposeCameraRig").GetComponent<UnityStandardAssets.Cameras.AutoCam>().enabled = false;
        ShowResult();
    }

    void ShowResult()
    {
        // Uses the order from the last setPos sort, the same call that detected the finish.
        int pos = sortedRacers.IndexOf(player) + 1;

        string suffix =  " ";
        // In English, positions 1 to 3 get st, nd and rd and every higher position gets th; the
        // Bangla text uses one suffix for all positions.
        switch (pos)
        {
            case 1:
                suffix = (!isBangla) ? "st" : " তম" ;
                break;
            case 2:
                suffix = (!isBangla) ? "nd" : " তম";
                break;
            case 3:
                suffix = (!isBangla) ? "rd" : " তম";
                break;
            default:
                suffix = (!isBangla) ? "th" : " তম";
                break;
        }

        if (!isBangla)
        {
            resultText.text = "You are " + pos + suffix;
        }
        else
        {
            resultText.text = pos + suffix;
        }

        hud.enabled= false;
        finish.SetActive(true);
    }

   
    void rubberBand()
    {

    }

    /// <summary>
    /// Orders racers most advanced first: more laps, then a higher lastCP, then a smaller
    /// distanceToNextCP. It returns 0 when all three are equal.
    /// </summary>
    class RacerSorter : IComparer<GameObject>
    {
        public int Compare(GameObject x, GameObject y)
        {
            if (x.GetComponent<VehicleRaceLogic>().lap > y.GetComponent<VehicleRaceLogic>().lap)
            {
                return -1;
            }
            else if (x.GetComponent<VehicleRaceLogic>().lap < y.GetComponent<VehicleRaceLogic>().lap)
            {
                return 1;
            }
            else if (x.GetComponent<VehicleRaceLogic>().lastCP > y.GetComponent<VehicleRaceLogic>().lastCP)
            {
                return -1;
            }
            else if (x.GetComponent<VehicleRaceLogic>().lastCP < y.GetComponent<VehicleRaceLogic>().lastCP)
            {
                return 1;
            }
            else if (x.GetComponent<VehicleRaceLogic>().distanceToNextCP < y.GetComponent<VehicleRaceLogic>().distanceToNextCP)
            {
                return -1;
            }
            else if (x.GetComponent<VehicleRaceLogic>().distanceToNextCP > y.GetComponent<VehicleRaceLogic>().distanceToNextCP)
            {
                return 1;
            }
            else
                return 0;
        }
    }

}
