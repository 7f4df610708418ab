/*
 * Runs the full TrackScene race: countdown, start, HUD placing, lap counting and finish. It also
 * covers Bangla text, difficulty settings, the ranking of racers, the checkpoint order and
 * wrong-way detection, and rubber-banding. Settings are written to PlayerPrefs before the scene is
 * built, because the assertions show the scene reading them at setup. Race state is read from, or
 * forced into, each racer's VehicleRaceLogic and the scene's HUD, countdown, instruction and
 * result texts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class RaceTests : EngineTest
{
    [Fact]
    public void RacePlacesTheVehicleCountsDownStartsEveryRacerAndShowsThePlace()
    {
        PlayerPrefs.SetInt("lapCount", 1);
        PlayerPrefs.SetString("vehicle", "rickshawClassic");
        var scene = new TrackScene();
        Vector3 kartStart = scene.karts[0].transform.position;
        var shown = new List<string>();
        // Records each change of the countdown text over 200 frames.
        for (int i = 0; i < 200; i++)
        {
            Host.Frame();
            if (shown.LastOrDefault() != scene.countdown.text)
            {
                shown.Add(scene.countdown.text);
            }
        }
        Assert.Equal(new[] { "3", "2", "1", "GO!" }, shown);
        // No kart moves before GO!
        Assert.Equal(kartStart, scene.karts[0].transform.position);
        Host.Run(0.1f);
        Assert.Equal("", scene.countdown.text);
        AudioSource[] sounds = scene.audioManager.GetComponents<AudioSource>();
        // The second and third AudioSources on the audio manager start with the race.
        Assert.True(sounds[1].isPlaying && sounds[2].isPlaying);
        // The chosen vehicle model is a child of the player at local (0, -0.65, 0). Comparing the
        // ToString forms matches at the printed precision.
        Assert.Equal(new Vector3(0, -0.65f, 0).ToString(), scene.player.transform.Find("rickshawClassic(Clone)").localPosition.ToString());
        Assert.True(scene.player.GetComponent<PlayerCarController>().raceStarted);

        Host.SetAxis("Vertical", 1);
        Host.SetAxis("Horizontal", 1);
        Host.Run(1);
        // The HUD reads "place/5" over "lap/laps". With one lap set, the first lap shows as 1/1.
        Assert.Matches(@"^[1-5]/5\n1/1$", scene.hud.text);
        Assert.NotEqual(kartStart, scene.karts[0].transform.position);
        // The race has 30 seconds of game time to reach the finish screen.
        while (!scene.finish.activeSelf && Time.time < 30)
        {
            Host.Frame();
        }
        Assert.True(scene.finish.activeSelf);
        Assert.Matches("^You are ([1-5])(st|nd|rd|th)$", scene.result.text);
        // The finish hides the HUD and turns off the AutoCam.
        Assert.False(scene.hud.enabled);
        Assert.False(GameObject.Find("MultipurposeCameraRig").GetComponent<AutoCam>().enabled);
    }

    [Fact]
    public void BanglaCountdownAndTheRaceEndsOnlyWhenTheLapsReachTheLapCount()
    {
        PlayerPrefs.SetInt("isBangla", 1);
        var scene = new TrackScene();
        Host.Frame();
        // With isBangla stored, the countdown uses Bangla numerals and words.
        Assert.Equal("৩", scene.countdown.text);
        Host.Run(3.1f);
        Assert.Equal("যাও!", scene.countdown.text);
        Host.Run(1);
        var logic = scene.player.GetComponent<VehicleRaceLogic>();
        // A lap of 1 shows as "2/2", so the HUD counts from lap + 1 against the default of 2 laps.
        // The race ends only when lap reaches 2.
        logic.lap = 1;
        Host.Run(0.3f);
        Assert.EndsWith("\n2/2", scene.hud.text);
        Assert.False(scene.finish.activeSelf);
        logic.lap = 2;
        Host.Run(0.3f);
        Assert.True(scene.finish.activeSelf);
        Assert.Matches("^[1-5] তম$", scene.result.text);
    }

    static TrackScene WithDifficulty(string difficulty)
    {
        // Called several times in one test, so the engine is cleared for each difficulty.
        Host.Reset();
        PlayerPrefs.SetString("difficulty", difficulty);
        var scene = new TrackScene();
        Host.Frame();
        return scene;
    }

    [Fact]
    public void DifficultySetsSpeedsBoostsAndTheRubberBandOnlyForEasyAndHard()
    {
        TrackScene scene = WithDifficulty("E");
        var car = scene.player.GetComponent<PlayerCarController>();
        // Easy gives the player speeds 10 and 25 with 20 boost. The AI speeds fall in 7 to 15 and
        // 24 to 26, and there is no rubber band.
        Assert.Equal((10f, 25f, 20f), (car.normalSpeed, car.boostSpeed, scene.player.GetComponent<Stats>().boostValue));
        foreach (GameObject kart in scene.karts)
        {
            Assert.InRange(kart.GetComponent<SimpleAI>().NormalSpeed, 7, 15);
            Assert.InRange(kart.GetComponent<SimpleAI>().boostSpeed, 24, 26);
            Assert.Equal(0, kart.GetComponent<VehicleRaceLogic>().maxRubberBanding);
        }

        scene = WithDifficulty("H");
        car = scene.player.GetComponent<PlayerCarController>();
        // Hard lowers the player's boost speed to 23, raises the AI to 11 to 18, and leaves the AI
        // no boost. Two or three karts get a rubber band of 4.
        Assert.Equal((10f, 23f), (car.normalSpeed, car.boostSpeed));
        Assert.All(scene.karts, k => Assert.InRange(k.GetComponent<SimpleAI>().NormalSpeed, 11, 18));
        Assert.All(scene.karts, k => Assert.Equal(0, k.GetComponent<Stats>().boostValue));
        Assert.InRange(scene.karts.Count(k => k.GetComponent<VehicleRaceLogic>().maxRubberBanding == 4), 2, 3);

        // An unknown code leaves every speed at 0.
        scene = WithDifficulty("X");
        Assert.Equal(0, scene.player.GetComponent<PlayerCarController>().normalSpeed);
        Assert.All(scene.karts, k => Assert.Equal(0, k.GetComponent<SimpleAI>().NormalSpeed));
    }

    [Fact]
    public void RacersRankByLapsThenCheckpointThenDistanceToTheNext()
    {
        TrackScene scene = StartedRace();
        // The expected order from the front is karts[3] (lap 1), karts[2] (checkpoint 3), then
        // karts[1] before karts[0]. Those two share checkpoint 2, and the smaller distance, 1
        // against 5, ranks higher. The player comes last. The list is written back to front.
        var progress = new (GameObject racer, int lap, int cp, float distance)[]
        {
            (scene.player, 0, 0, 0), (scene.karts[0], 0, 2, 5), (scene.karts[1], 0, 2, 1), (scene.karts[2], 0, 3, 9), (scene.karts[3], 1, 0, 9)
        };
        foreach (var (racer, lap, cp, distance) in progress)
        {
            var logic = racer.GetComponent<VehicleRaceLogic>();
            // The logic is disabled so these forced values are not overwritten while the race
            // runs.
            logic.enabled = false;
            (logic.lap, logic.lastCP, logic.distanceToNextCP) = (lap, cp, distance);
        }
        Host.Run(0.2f);
        Assert.Equal(progress.Select(p => p.racer).Reverse(), scene.raceManager.sortedRacers);
        Assert.StartsWith("5/5\n", scene.hud.text);
    }

    [Fact]
    public void DrivingRoundTheLoopVisitsEachCheckpointInOrderAndCompletesALap()
    {
        TrackScene scene = StartedRace();
        Assert.Equal(new[] { 0, 1, 2, 3 }, scene.checkPoints.Select(cp => cp.GetComponent<CheckPoint>().id));
        AudioSource lapSound = scene.audioManager.GetComponents<AudioSource>()[1];
        // Stopping the lap sound means isPlaying afterwards proves the lap just completed played
        // it.
        lapSound.Stop();
        var logic = scene.player.GetComponent<VehicleRaceLogic>();
        Host.SetAxis("Vertical", 1);
        Host.SetAxis("Horizontal", 1);
        Host.Run(1);
        float distance = logic.distanceToNextCP;
        Host.Run(0.4f);
        // Driving on for 0.4 s cuts the distance to the next checkpoint by at least 1.
        Assert.InRange(logic.distanceToNextCP, 0, distance - 1);
        var reached = new List<int> { logic.lastCP };
        while (logic.lap == 0 && Time.time < 30)
        {
            Host.Frame();
            if (reached.Last() != logic.lastCP)
            {
                reached.Add(logic.lastCP);
            }
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, reached);
        Assert.Equal(1, logic.lap);
        Assert.True(lapSound.isPlaying);
        Assert.False(logic.wrongWay);
    }

    [Fact]
    public void OutOfOrderCheckpointsDoNotCountAndGoingBackSetsWrongWayUntilTurnedRound()
    {
        TrackScene scene = StartedRace();
        GameObject player = scene.player;
        var logic = player.GetComponent<VehicleRaceLogic>();
        // Skipping from 0 to checkpoint 2 is ignored and is not wrong way. Checkpoint 1 counts,
        // and going back to 0 sets wrongWay.
        player.SendMessage("setCPVisited", 2);
        Assert.Equal((0, false), (logic.lastCP, logic.wrongWay));
        player.SendMessage("setCPVisited", 1);
        Assert.Equal(1, logic.lastCP);
        player.SendMessage("setCPVisited", 0);
        Assert.True(logic.wrongWay);
        Host.Frame();
        Assert.Equal("Wrong Way", scene.instruction.text);

        // Each step is 0.05 along the line to checkpoint 0, so 60 frames move 3 units. Moving away
        // keeps wrongWay; moving back the same way clears it and the instruction text.
        Vector3 towardStart = (scene.checkPoints[0].transform.position - player.transform.position).normalized * 0.05f;
        for (int i = 0; i < 60; i++)
        {
            player.transform.position -= towardStart;
            Host.Frame();
        }
        Assert.True(logic.wrongWay);
        for (int i = 0; i < 60; i++)
        {
            player.transform.position += towardStart;
            Host.Frame();
        }
        Assert.False(logic.wrongWay);
        Assert.Equal("", scene.instruction.text);

        // With lastEntered set to 3, visiting 1 leaves wrongWay unset. With lastEntered set to 0,
        // visiting 0 sets it.
        logic.lastEntered = 3;
        player.SendMessage("setCPVisited", 1);
        Assert.False(logic.wrongWay);
        logic.lastEntered = 0;
        player.SendMessage("setCPVisited", 0);
        Assert.True(logic.wrongWay);
    }

    [Fact]
    public void RubberBandPullsAnAIsSpeedsTowardThePlayersProgressWithinItsClamps()
    {
        var scene = new TrackScene();
        GameObject kart = scene.karts[0];
        // maxRubberBanding 8 caps how far the balancer may raise speeds.
        kart.GetComponent<VehicleRaceLogic>().maxRubberBanding = 8;
        RaceBalancer balancer = kart.AddComponent<RaceBalancer>();
        Host.Frame();
        var ai = kart.GetComponent<SimpleAI>();
        (float normal, float boost) = (ai.NormalSpeed, ai.boostSpeed);
        var playerLogic = scene.player.GetComponent<VehicleRaceLogic>();
        (playerLogic.lap, playerLogic.lastCP) = (1, 2);
        Host.Run(0.7f);
        // After 0.7 s the balancer has not measured yet. By 2 s it reports a gap of 102.
        Assert.Equal(0, balancer.distance);
        Host.Run(1.3f);
        Assert.Equal(102, balancer.distance);
        // The player is a lap ahead, so both speeds rise by the full 8.
        Assert.Equal(normal + 8, ai.NormalSpeed, 3);
        Assert.Equal(boost + 8, ai.boostSpeed, 3);

        (playerLogic.lap, playerLogic.lastCP) = (0, 0);
        kart.GetComponent<VehicleRaceLogic>().lap = 2;
        Host.Run(1);
        // Once the kart leads by two laps, the speeds drop by only 2, the lower clamp, not by 8.
        Assert.Equal(normal - 2, ai.NormalSpeed, 3);
        Assert.Equal(boost - 2, ai.boostSpeed, 3);
    }
}
