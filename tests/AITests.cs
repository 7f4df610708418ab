/*
 * Exercises three AI drivers: the waypoint-following SimpleAI inside a started race, the
 * ray-sensor AI_Racer and the older rigidbodyAI in hand-built scenes. Each test builds objects
 * through the TrackScene helpers and advances time with Host.Frame or Host.Run. It then asserts on
 * positions, speeds and public fields of the components. EngineTest's constructor calls
 * Host.Reset, so every test starts from an empty scene at time 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AITests : EngineTest
{
    /// <summary>
    /// Measures how far a waypoint lies from the track centre raised by 0.5, which tells which of
    /// the two circuits it is on. A waypoint 4 units outside TrackScene.Radius gives Radius + 4.
    /// </summary>
    static float CircuitRadius(GameObject target) =>
        Vector3.Distance(target.transform.position, TrackScene.Center + new Vector3(0, 0.5f, 0));

    [Fact]
    public void AIKartFollowsItsWaypointsRoundTheLoopAndChangesCircuitBehindARickshaw()
    {
        TrackScene scene = StartedRace();
        GameObject kart = scene.karts[0];
        var ai = kart.GetComponent<SimpleAI>();
        var logic = kart.GetComponent<VehicleRaceLogic>();
        var targets = new HashSet<string>();
        // Runs until the kart finishes its first lap, or 30 seconds of game time as a guard. Each
        // waypoint position is stored as a string, so the set keeps one entry per distinct
        // waypoint.
        while (logic.lap == 0 && Time.time < 30)
        {
            Host.Frame();
            targets.Add(ai.target.transform.position.ToString());
        }
        Assert.Equal(1, logic.lap);
        Assert.True(targets.Count >= 16);

        // The rickshaw is placed only once avoidTimer has reached 1.1.
        while (ai.avoidTimer < 1.1f)
        {
            Host.Frame();
        }
        float circuit = CircuitRadius(ai.target);
        // Puts the player 3 units straight ahead of the kart, in its path.
        scene.player.transform.position = kart.transform.position + kart.transform.forward * 3;
        Host.Run(0.04f);
        // The kart should have switched circuits. If the old circuit measured under 22 (say 20),
        // the new target must be at Radius + 4; otherwise it must be at Radius. The comparison is
        // rounded to one decimal place.
        Assert.Equal(circuit < 22 ? TrackScene.Radius + 4 : TrackScene.Radius, CircuitRadius(ai.target), 1);
    }

    [Fact]
    public void AIKartBoostsWhileItHasBoostThenFallsBackToItsNormalSpeed()
    {
        TrackScene scene = StartedRace();
        var ai = scene.karts[0].GetComponent<SimpleAI>();
        var stats = scene.karts[0].GetComponent<Stats>();
        stats.boostValue = 5;
        // One frame with 5 boost puts the AI at boostSpeed with its trail on.
        Host.Frame();
        Assert.Equal((ai.boostSpeed, 5f), (ai.curSpeed, stats.boostValue));
        Assert.True(ai.trail0.GetComponent<TrailRenderer>().enabled);
        Host.Frame();
        // The next frame has drained 0.2, leaving 4.8.
        Assert.Equal(4.8f, stats.boostValue, 3);
        // A further second empties the meter, so the speed returns to NormalSpeed and the trail
        // turns off.
        Host.Run(1);
        Assert.Equal(ai.NormalSpeed, ai.curSpeed);
        Assert.False(ai.trail0.GetComponent<TrailRenderer>().enabled);
    }

    /// <summary>An AI_Racer at the origin, on the ground, heading for a target 40 ahead, with four sensor rays.</summary>
    static GameObject SensorKart()
    {
        // Layer 8 is named "ground" and given to a 200 by 200 floor below the kart.
        Host.SetLayer(8, "ground");
        GameObject ground = TrackScene.Make("ground", null, new Vector3(0, -1, 0));
        ground.layer = 8;
        TrackScene.Box<BoxCollider>(ground, new Vector3(200, 1, 200));
        GameObject kart = TrackScene.Make("kart");
        kart.AddComponent<Rigidbody>();
        TrackScene.Check(kart.transform, new Vector3(0, -0.2f, 0), Quaternion.Euler(90, 0, 0), 1, "ground");
        GameObject sensors = TrackScene.Make("sensors", kart.transform);
        sensors.AddComponent<SensorManager>();
        // Sets up two forward sensors at x ±0.4 that look 8 units ahead, and two side sensors
        // turned ±90 degrees that look 2 units out.
        foreach (var (id, x, angle, length) in new[] { ("lfs", -0.4f, 0f, 8f), ("rfs", 0.4f, 0f, 8f), ("ls", 0f, -90f, 2f), ("rs", 0f, 90f, 2f) })
        {
            RayCast ray = TrackScene.Make(id, sensors.transform, new Vector3(x, 0, 1)).AddComponent<RayCast>();
            (ray.id, ray.angle, ray.length) = (id, angle, length);
        }
        AI_Racer racer = kart.AddComponent<AI_Racer>();
        racer.casterPos = TrackScene.Make("caster", kart.transform, new Vector3(0, 0, 1));
        racer.target = TrackScene.Make("target", null, new Vector3(0, 0, 40));
        (racer.forceMagnitude, racer.maxSpeed, racer.rotSmooth, racer.marginH, racer.slowDownScale) = (20, 10, 2, 0.5f, 1);
        return kart;
    }

    [Fact]
    public void SensorAIFollowsItsTargetAndSteersToAnEvadePointWhenAFrontSensorSeesSomethingNear()
    {
        GameObject kart = SensorKart();
        // With a clear path, one second moves the kart 2 to 10 units forward and leaves it on x =
        // 0.
        Host.Run(1);
        Assert.InRange(kart.transform.position.z, 2, 10);
        Assert.Equal(0, kart.transform.position.x, 3);

        // Clears every object so the second kart is built alone.
        Host.Reset();
        kart = SensorKart();
        // A 2 by 2 by 1 box 4 units ahead is inside the front sensors' 8-unit reach.
        TrackScene.Box<BoxCollider>(TrackScene.Make("obstacle", null, new Vector3(0, 0, 4)), new Vector3(2, 2, 1));
        Host.Run(0.4f);
        // Within 0.4 s the kart has moved more than 0.2 sideways, toward an evade point.
        Assert.True(Mathf.Abs(kart.transform.position.x) > 0.2f);
    }

    [Fact]
    public void OlderAIFollowsItsTargetWithAWanderingOffset()
    {
        GameObject kart = TrackScene.Make("kart", null, new Vector3(0, 0.5f, 0));
        kart.AddComponent<Rigidbody>();
        GameObject sensors = TrackScene.Make("sensors", kart.transform);
        Sensor sensor = sensors.AddComponent<Sensor>();
        TrackScene.Make("left", sensors.transform).AddComponent<RayCast>();
        TrackScene.Make("right", sensors.transform).AddComponent<RayCast>();
        var ai = kart.AddComponent<rigidbodyAI>();
        ai.sensorObj = sensors;
        ai.target = TrackScene.Make("target", null, new Vector3(0, 0.5f, 30));
        (ai.maxSpeed, ai.rotSmooth, ai.devScale, ai.perlinInc, ai.slowDownScale) = (10, 2, 4, 0.01f, 1);
        // devScale 4 and perlinInc 0.01 set the size and pace of the wander.
        Host.Run(1);
        // Both RayCast children have been collected by the Sensor.
        Assert.Equal(2, sensor.sensors.Count);
        Assert.InRange(kart.transform.position.z, 2, 10);
        // Any sideways drift above 0.01 shows the wandering offset; the target is straight ahead.
        Assert.True(Mathf.Abs(kart.transform.position.x) > 0.01f);
    }
}
