/*
 * Builds standalone gameplay parts by hand and checks each one's effect after a few frames. The
 * parts are CarControl over four WheelColliders, a boost Pickup with its PowerUpSpawner and
 * SpawnTriggerScript, and a batch of small scripts: screenshot key, click sound, skid mark
 * lifetime, camera mover, Assist, WheelRotation, ColTest logging, a graphic that ignores raycasts,
 * and objects that survive a level load. Console.Error is briefly redirected so that logged text
 * can be asserted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests : EngineTest
{
    [Fact]
    public void WheelColliderCarSteersDrivesUnderItsSpeedCapBrakesAndPosesItsWheelMeshes()
    {
        GameObject car = TrackScene.Make("car");
        var body = car.AddComponent<Rigidbody>();
        var control = car.AddComponent<CarControl>();
        for (int i = 0; i < 4; i++)
        {
            // Wheels 0 and 1 are at the front (z = 1) and 2 and 3 at the rear (z = -1). Even
            // indices sit at x -0.5 and odd ones at x 0.5, so wheel 3 is at (0.5, 0, -1).
            control.WheelColliders[i] = TrackScene.Make("wheel", car.transform, new Vector3(i % 2 - 0.5f, 0, i < 2 ? 1 : -1)).AddComponent<WheelCollider>();
            control.WheelMeshs[i] = TrackScene.Make("mesh");
        }
        control.COM = TrackScene.Make("COM", car.transform, new Vector3(0, -0.5f, 0));
        control.Steering = TrackScene.Make("Steering", car.transform);
        (control.MaxSteerAngle, control.MaxTorque, control.brakeTorque, control.maxSpeed) = (30, 100, 50, 10);
        Host.SetAxis("Horizontal", 1);
        Host.Press(KeyCode.Space);
        Host.Frame();
        // The body's centre of mass takes COM's local offset.
        Assert.Equal(new Vector3(0, -0.5f, 0), body.centerOfMass);
        // Full right steer gives the front wheel the whole MaxSteerAngle of 30 degrees. The
        // Steering object turns 30 degrees about z, and mesh 0 follows its collider's position
        // with a yaw of 30.
        Assert.Equal(30, control.WheelColliders[0].steerAngle);
        // With Space held, each wheel carries MaxTorque 100 and brakeTorque 50.
        Assert.All(control.WheelColliders, w => Assert.Equal((100f, 50f), (w.motorTorque, w.brakeTorque)));
        Assert.Equal(30, control.Steering.transform.localRotation.eulerAngles.z, 3);
        Assert.Equal(control.WheelColliders[0].transform.position, control.WheelMeshs[0].transform.position);
        Assert.Equal(30, control.WheelMeshs[0].transform.rotation.eulerAngles.y, 3);

        // A speed of 12, above maxSpeed 10, with Space released leaves every wheel with no motor
        // or brake torque.
        body.velocity = new Vector3(0, 0, 12);
        Host.Release(KeyCode.Space);
        Host.Frame();
        Assert.All(control.WheelColliders, w => Assert.Equal((0f, 0f), (w.motorTorque, w.brakeTorque)));
        Assert.Equal(control.WheelColliders[2].transform.position, control.WheelMeshs[2].transform.position);
    }

    [Fact]
    public void BoostPickupIsTakenOnceAndThePlayerPassingTheSpawnTriggerRespawnsIt()
    {
        // The kart at x 0.5 overlaps the boost at the origin just as the player does.
        GameObject player = TrackScene.Racer("player", Vector3.zero);
        TrackScene.Box<BoxCollider>(player, new Vector3(1.2f, 1, 2));
        GameObject kart = TrackScene.Racer("kart", new Vector3(0.5f, 0, 0));
        GameObject boost = TrackScene.Make("boost");
        TrackScene.Box<BoxCollider>(boost, Vector3.one, true);
        var pickup = boost.AddComponent<Pickup>();
        (pickup.value, pickup.type) = (30, PICKUPTYPE.BOOST);
        GameObject spawn = TrackScene.Make("spawnTrigger", null, new Vector3(0, 0, 50));
        TrackScene.Box<BoxCollider>(spawn, new Vector3(10, 4, 1), true);
        spawn.AddComponent<PowerUpSpawner>().boostArray = new[] { boost };
        spawn.AddComponent<SpawnTriggerScript>();
        Host.Frame();
        // The sum of 30 shows exactly one racer took the pickup's value, and the pickup is then
        // hidden.
        Assert.Equal(30, player.GetComponent<Stats>().boostValue + kart.GetComponent<Stats>().boostValue);
        Assert.False(boost.activeSelf);

        kart.transform.position = spawn.transform.position;
        // A kart crossing the spawn trigger does not respawn the boost. The player crossing it
        // does, and consumed is reset.
        Host.Frame();
        Assert.False(boost.activeSelf);
        player.transform.position = spawn.transform.position;
        Host.Frame();
        Assert.True(boost.activeSelf);
        Assert.False(pickup.consumed);
    }

    [Fact]
    public void SmallPartsDoTheirOneThing()
    {
        TrackScene.Make("capture").AddComponent<ScreenCapture>();
        GameObject audio = TrackScene.Make("AudioManager");
        var manager = audio.AddComponent<AudioManagerScript>();
        AudioSource click = audio.AddComponent<AudioSource>();
        GameObject skid = TrackScene.Make("skid");
        skid.AddComponent<SkidMarkScript>();
        GameObject cam = TrackScene.Make("cam");
        cam.AddComponent<camMove>();
        GameObject car = TrackScene.Model("car");
        var assist = TrackScene.Make("assist").AddComponent<Assist>();
        (assist.carRB, assist.carTrans, assist.force) = (car.AddComponent<Rigidbody>(), car.transform, 1);
        assist.target = TrackScene.Make("target", null, new Vector3(0, 0, 10)).transform;
        var wheels = car.AddComponent<WheelRotation>();
        (wheels.isAi, wheels.speed, wheels.steering) = (true, 10, car.transform.Find("Steering").gameObject);
        (wheels.wheelF, wheels.wheelBL, wheels.wheelBR) = (wheels.steering.transform.Find("wheelF").gameObject, car.transform.Find("wheelLB").gameObject, car.transform.Find("wheelRB").gameObject);
        TrackScene.Box<BoxCollider>(car, Vector3.one);
        TrackScene.Box<BoxCollider>(TrackScene.Make("colTest", null, new Vector3(0, 0, 3)), Vector3.one, true).gameObject.AddComponent<ColTest>();
        var log = new StringWriter();
        // The ColTest hit line is written to Console.Error, so the writer is swapped for a
        // StringWriter and restored after the run.
        TextWriter console = Console.Error;
        Console.SetError(log);
        // Deleting any earlier file first means the file found afterwards comes from this run's U
        // key press.
        File.Delete("Screen.png");
        Host.Press(KeyCode.U);
        Host.Run(1);
        Console.SetError(console);
        Assert.True(File.Exists("Screen.png"));
        Assert.Contains("collided at: ", log.ToString());
        // Assist's force pulls the car toward the target at z = 10 but leaves it short of 9 after
        // one second.
        Assert.InRange(car.transform.position.z, 1, 9);
        // The front wheel has spun, so its local rotation is no longer identity.
        Assert.NotEqual(Quaternion.identity, wheels.wheelF.transform.localRotation);
        Assert.InRange(cam.transform.position.z, 1.5f, 2.5f);
        Assert.Equal(0.17f, cam.transform.position.x, 2);
        Assert.Equal(10, cam.transform.rotation.eulerAngles.y, 1);
        manager.PlayClick();
        Assert.True(click.isPlaying);
        // The skid mark exists after 1 s and is destroyed by 1.6 s.
        Assert.True(skid);
        Host.Run(0.6f);
        Assert.False(skid);
        // The graphic rejects raycasts at any point, here (1, 1).
        Assert.False(TrackScene.Make("graphic").AddComponent<GraphicIgnoreRaycast>().IsRaycastLocationValid(new Vector2(1, 1), null));

        // Loading Track1 keeps the AudioManager object and destroys the camera.
        Application.LoadLevel("Track1");
        Host.Frame();
        Assert.True(audio);
        Assert.False(cam);
    }
}
