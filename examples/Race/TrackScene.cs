/*
 * Assembles one race in code, in a fixed order: it names layers 8 and 9, lays the ground, places
 * the checkpoints and their assigner, adds audio and cameras, builds the player, then the four
 * karts, and last the race manager. The race manager is handed the player, the audio object, two
 * vehicle models kept as prefabs, and the labels it writes to. BuildKart reads the player field,
 * so BuildPlayer must run first. The public fields keep what a host reads between frames: the
 * countdown, HUD and result labels, and the finish object, whose activation ends the race. OnLoop
 * and Heading give every position and facing, so racers, checkpoints and waypoints share one
 * circle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds what the track scene holds, from the game's own classes: the ground, checkpoints round a
/// circular loop, the player's rickshaw, four AI karts on two circuits, the race manager with its
/// HUD, the audio manager, the camera rig and the main camera. Steady throttle with the steering
/// held right drives the player round the loop.
/// </summary>
public class TrackScene
{
    /// <summary>
    /// The same count goes to the assigner, the race manager and every VehicleRaceLogic, so all of
    /// them agree on how many checkpoints make a lap.
    /// </summary>
    public const int CheckPointCount = 4;
    public const float Radius = 20;
    /// <summary>
    /// The centre sits one radius along x, so angle 0 falls at the origin: OnLoop(0) = (20, 0, 0) +
    /// (-20, 0.5, 0) = (0, 0.5, 0). Heading is the tangent of OnLoop as the angle grows. At 0 it
    /// faces +z; at π/2 the point is (20, 0.5, 20) and the heading is +x. Seen from above, that is
    /// a turn to the right.
    /// </summary>
    public static readonly Vector3 Center = new Vector3(Radius, 0, 0);

    public GameObject player, finish, audioManager;
    public RaceManagerScript raceManager;
    public Text countdown, hud, result, instruction;
    public Input_P input;
    /// <summary>
    /// Kart roots are kept in index order, kart1 to kart4. checkPoints holds cp1 to cp4 in the
    /// order they come round the loop.
    /// </summary>
    public readonly List<GameObject> karts = new List<GameObject>();
    public readonly List<GameObject> checkPoints = new List<GameObject>();

    /// <summary>A point of the loop at an angle round it (0 at the start), at a distance from its centre.</summary>
    public static Vector3 OnLoop(float angle, float radius = Radius, float height = 0.5f) =>
        Center + new Vector3(-(float)Math.Cos(angle) * radius, height, (float)Math.Sin(angle) * radius);

    /// <summary>The direction of travel at an angle round the loop.</summary>
    public static Quaternion Heading(float angle) => Quaternion.LookRotation(new Vector3((float)Math.Sin(angle), 0, (float)Math.Cos(angle)));

    public static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, so localPosition is relative to the parent,
        // or in world space when parent is null.
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// The type parameter allows a BoxCollider subclass, though every call here uses BoxCollider
    /// itself.
    /// </summary>
    public static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : BoxCollider, new()
    {
        T box = go.AddComponent<T>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A GroundCheck whose ray looks along the child's forward axis.</summary>
    public static GroundCheck Check(Transform parent, Vector3 at, Quaternion look, float distance, string layer)
    {
        GameObject go = Make("check", parent, at);
        // GroundCheck casts along the child's forward axis. Quaternion.Euler(90, 0, 0) turns
        // forward (0, 0, 1) into (0, -1, 0), straight down.
        go.transform.localRotation = look;
        GroundCheck check = go.AddComponent<GroundCheck>();
        check.gdist = distance;
        check.collisionLayer = layer;
        return check;
    }

    /// <summary>A vehicle model with the children the race manager and WheelRotation look for.</summary>
    public static GameObject Model(string name, Transform parent = null)
    {
        GameObject model = Make(name, parent);
        // wheelF hangs under Steering, so BuildKart finds it by the path Steering/wheelF.
        Make("wheelF", Make("Steering", model.transform).transform);
        Make("wheelLB", model.transform);
        Make("wheelRB", model.transform);
        return model;
    }

    /// <summary>A racer's root: tagged "vehicle", with a Rigidbody, Stats, and the child collider
    /// tagged RickshawCollider that checkpoints and pickups look for.</summary>
    public static GameObject Racer(string name, Vector3 at)
    {
        GameObject racer = Make(name, null, at);
        racer.tag = "vehicle";
        racer.AddComponent<Rigidbody>();
        racer.AddComponent<Stats>();
        GameObject body = Make("RickshawCollider", racer.transform);
        body.tag = "RickshawCollider";
        // Layer 9 is the one named vehicle, so the karts' forward checks, which look on that
        // layer, see this body.
        body.layer = 9;
        Box<BoxCollider>(body, new Vector3(1.2f, 1, 2));
        return racer;
    }

    static Text Label(string name) => Make(name).AddComponent<Text>();

    public TrackScene()
    {
        // These names are what ground.layer, the racer bodies and the GroundCheck layer strings
        // refer to.
        Host.SetLayer(8, "ground");
        Host.SetLayer(9, "vehicle");
        // A 1-high box centred at y -0.5 has its top at y 0, under racers placed at height 0.5. It
        // shares the loop's centre and spans 400 by 400.
        GameObject ground = Make("ground", null, new Vector3(Radius, -0.5f, 0));
        ground.tag = "ground";
        ground.layer = 8;
        Box<BoxCollider>(ground, new Vector3(400, 1, 400));

        for (int i = 0; i < CheckPointCount; i++)
        {
            // The start line stands just behind the grid; each checkpoint faces the oncoming racers.
            float angle = -0.4f + i * 2 * (float)Math.PI / CheckPointCount;
            // Angles step by π/2 from -0.4: about -0.4, 1.17, 2.74 and 4.31 rad. So cp1 lies 0.4
            // rad, 8 units of arc, before the player's start at angle 0.
            GameObject cp = Make("cp" + (i + 1), null, OnLoop(angle));
            cp.transform.rotation = Quaternion.LookRotation(-(Heading(angle) * Vector3.forward));
            cp.AddComponent<CheckPoint>();
            // The trigger is 20 wide along its local x, which lies across the track. It therefore
            // covers radii 10 to 30, taking in both kart lines (17, 23) and both waypoint circuits
            // (20, 24).
            Box<BoxCollider>(cp, new Vector3(20, 4, 2), true);
            checkPoints.Add(cp);
        }
        Make("checkPoints").AddComponent<CheckPointAssigner>().maxCP = CheckPointCount;

        audioManager = Make("AudioManager");
        audioManager.AddComponent<AudioManagerScript>();
        for (int i = 0; i < 3; i++)
        {
            audioManager.AddComponent<AudioSource>();
        }
        Make("MultipurposeCameraRig").AddComponent<AutoCam>();
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();

        // BuildKart hands each kart the player field, so the player must exist first.
        BuildPlayer();
        for (int i = 0; i < 4; i++)
        {
            BuildKart(i);
        }

        // The manager comes last because it takes the player, the audio object and labels made in
        // this constructor.
        GameObject manager = Make("RaceManager");
        raceManager = manager.AddComponent<RaceManagerScript>();
        raceManager.playerBaseSpeed = 10;
        raceManager.checkPointCount = CheckPointCount;
        raceManager.countdown = 4;
        raceManager.player = player;
        raceManager.maxRuberbandValue = 4;
        raceManager.engFont = new Font();
        raceManager.audioManager = audioManager;
        // Prefab takes both models out of the scene, so the host's frame loop, which walks only
        // the scene, never reaches them.
        raceManager.userVehicles = new List<GameObject> { Host.Prefab(Model("rickshawNew")), Host.Prefab(Model("rickshawClassic")) };
        countdown = Label("countdown");
        raceManager.countdownHud = countdown.gameObject;
        raceManager.hud = hud = Label("hud");
        raceManager.hud_s = Label("hudLabels");
        raceManager.hud_s.enabled = false;
        finish = Make("finish");
        finish.SetActive(false);
        raceManager.finish = finish;
        raceManager.resultText = result = Label("result");
        raceManager.brakeButton = Make("brakeButton").AddComponent<Button>();
    }

    void BuildPlayer()
    {
        // Racer sets no rotation here, and the loop's heading at angle 0 is +z.
        player = Racer("player", OnLoop(0));
        // Unlike a kart, the player root gets a box of its own besides the child body box.
        Box<BoxCollider>(player, new Vector3(1.2f, 1, 2));
        for (int i = 0; i < 4; i++)
        {
            player.AddComponent<AudioSource>();
        }
        Quaternion down = Quaternion.Euler(90, 0, 0);
        // There are three downward rays: front centre and each rear corner. Each starts 0.2 below
        // the root and is 1 long. With the root at y 0.5, a ray runs from 0.3 down to -0.7, past
        // the ground top at 0.
        Check(player.transform, new Vector3(0, -0.2f, 0.8f), down, 1, "ground");
        Check(player.transform, new Vector3(-0.5f, -0.2f, -0.6f), down, 1, "ground");
        Check(player.transform, new Vector3(0.5f, -0.2f, -0.6f), down, 1, "ground");

        GameObject inputManager = Make("InputManager");
        input = inputManager.AddComponent<Input_P>();
        TouchInputHandler touch = inputManager.AddComponent<TouchInputHandler>();
        // Five buttons, each with only its name set.
        touch.myButtons = Array.ConvertAll(new[] { "left", "right", "brake", "boost", "reverse" },
            n => new TouchInputHandler.MyButton { name = n });

        // The object is made a prefab before its script is added, so SkidMarkScript gets no frame
        // calls from the host.
        GameObject skidmark = Host.Prefab(Make("skidmark"));
        skidmark.AddComponent<SkidMarkScript>();
        instruction = Label("instruction");

        PlayerCarController car = player.AddComponent<PlayerCarController>();
        car.anim = player.AddComponent<Animation>();
        car.wheelPhyMat = new PhysicMaterial();
        car.inputManager = inputManager;
        // The trails sit at the rear corners: 0.4 to each side, 0.5 down and 1 behind. They start
        // disabled.
        car.trail0 = Trail(player.transform, -0.4f);
        car.trail1 = Trail(player.transform, 0.4f);
        car.frontTireSkidPos = Make("frontTire", player.transform, new Vector3(0, -0.5f, 0.8f));
        car.skidmark = skidmark;
        car.maxForce = 40;
        car.boostForce = 60;
        car.normalStiffness = 10;
        car.driftStiffness = 2;
        car.normalMaxAngularVelocity = 0.5f;
        car.driftMaxAngularVelocity = 1.5f;
        car.brakeFriction = 1;
        car.defaultMat = new Material();
        car.boostMeter = Make("boostMeter");
        car.boostMeter.AddComponent<Image>();
        car.instruction = instruction;
        car.engf = new Font();

        // Only cpNo is set here. Karts also receive the player.
        player.AddComponent<VehicleRaceLogic>().cpNo = CheckPointCount;
        WheelRotation wheels = player.AddComponent<WheelRotation>();
        wheels.speed = 10;
        wheels.angle = 20;
    }

    static GameObject Trail(Transform parent, float x)
    {
        GameObject trail = Make("trail", parent, new Vector3(x, -0.5f, -1));
        trail.AddComponent<TrailRenderer>().enabled = false;
        return trail;
    }

    void BuildKart(int index)
    {
        // Two rows behind the start of the loop, one inside the player's line and one outside.
        float angle = -0.2f * (index / 2), radius = index % 2 == 0 ? Radius - 3 : Radius + 3;
        // Integer division pairs the karts. Indexes 0 and 1 sit at angle 0 on radii 17 and 23, so
        // kart1 is at (3, 0.5, 0) and kart2 at (-3, 0.5, 0), either side of the player at the
        // origin. Indexes 2 and 3 sit 0.2 rad further back.
        GameObject kart = Racer("kart" + (index + 1), OnLoop(angle, radius));
        kart.transform.rotation = Heading(angle);
        kart.AddComponent<AudioSource>();
        kart.AddComponent<AudioSource>();
        GameObject model = Model("model", kart.transform);

        // Each kart has its own target at the scene root. The tracker moves it and SimpleAI is
        // given it.
        GameObject target = Make(kart.name + " target");
        WaypointProgressTracker tracker = kart.AddComponent<WaypointProgressTracker>();
        tracker.target = target.transform;
        // A threshold of 5 is below the gap between neighbouring waypoints: 2·20·sin(π/16) ≈ 7.8
        // on the inner circuit and ≈ 9.4 on the outer. A kart must come near each point before the
        // target advances.
        tracker.pointThreshold = 5;
        // The circuits are added inner first, so index 0 is the loop's own line and index 1 lies 4
        // further out.
        foreach (float circuitRadius in new[] { Radius, Radius + 4 })
        {
            var points = new Transform[16];
            for (int i = 0; i < points.Length; i++)
            {
                // The 16 points start 0.4 rad past the start and step π/8, so the first lies ahead
                // of every kart (karts sit at 0 and -0.2).
                float at = 0.4f + i * 2 * (float)Math.PI / points.Length;
                // Each kart builds its own 32 waypoints; no waypoint is shared between karts.
                points[i] = Make("waypoint", null, OnLoop(at, circuitRadius)).transform;
                points[i].rotation = Heading(at);
            }
            tracker.circuits.Add(points);
        }

        SimpleAI ai = kart.AddComponent<SimpleAI>();
        ai.target = target;
        ai.rotSmooth = 5;
        ai.MaxForceMag = 30;
        ai.deviationScale = 1;
        ai.radius = 3;
        ai.avoidTime = 1;
        ai.groundCheck = Check(kart.transform, new Vector3(0, -0.2f, 0), Quaternion.Euler(90, 0, 0), 1, "ground").gameObject;
        // The forward check starts 1.2 ahead, just past the front of the 2-long body box at 1. It
        // looks 3 further on the vehicle layer, where racer bodies lie.
        ai.forwardCheck = Check(kart.transform, new Vector3(0, 0, 1.2f), Quaternion.identity, 3, "vehicle").gameObject;
        ai.trail0 = Trail(kart.transform, -0.4f);
        ai.trail1 = Trail(kart.transform, 0.4f);
        ai.anim = kart.AddComponent<Animation>();

        VehicleRaceLogic race = kart.AddComponent<VehicleRaceLogic>();
        race.cpNo = CheckPointCount;
        race.player = player;
        WheelRotation wheels = kart.AddComponent<WheelRotation>();
        wheels.isAi = true;
        // These paths must match the children Model creates.
        wheels.wheelF = model.transform.Find("Steering/wheelF").gameObject;
        wheels.wheelBL = model.transform.Find("wheelLB").gameObject;
        wheels.wheelBR = model.transform.Find("wheelRB").gameObject;
        wheels.steering = model.transform.Find("Steering").gameObject;
        karts.Add(kart);
    }
}
