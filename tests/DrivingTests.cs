/*
 * Drives the player kart through keyboard, tilt and touch input, mostly in a race whose countdown
 * has run out. Input is injected with Host.SetAxis, Host.Press, Host.Release and the touch
 * handler's Clicked and Released. Results are read back from the player's Rigidbody, Stats,
 * PlayerCarController and AudioSources, and from scene.input. The tests cover the speed cap,
 * steering, draining and stopping boost, braking, reversing, drifting, the crash sound and how the
 * axes ramp.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : EngineTest
{
    [Fact]
    public void PlayerAcceleratesToTheSpeedCapSteersBoostsAndBrakesWithSkidMarks()
    {
        TrackScene scene = StartedRace();
        var body = scene.player.GetComponent<Rigidbody>();
        var car = scene.player.GetComponent<PlayerCarController>();
        Host.SetAxis("Vertical", 1);
        // Two seconds of full throttle reach the cap of about 10 and leave the heading unchanged.
        Host.Run(2);
        Assert.InRange(body.velocity.magnitude, 9.5f, 11);
        Assert.Equal(0, scene.player.transform.forward.x, 3);

        Host.SetAxis("Horizontal", 1);
        Host.Run(1);
        // One second of full right steer turns forward.x to between 0.3 and 0.6.
        Assert.InRange(scene.player.transform.forward.x, 0.3f, 0.6f);

        Host.Press(KeyCode.LeftShift);
        Host.Run(0.5f);
        // The ranges here and in the next test fit a meter draining about 20 per second: 9 to 11
        // remain after 0.5 s and 14 to 16 after 0.3 s.
        Assert.InRange(scene.player.GetComponent<Stats>().boostValue, 9, 11);
        Assert.True(car.trail0.GetComponent<TrailRenderer>().enabled);
        Assert.InRange(body.velocity.magnitude, 20, 26);

        // Braking while moving spawns a skid mark clone and plays the third AudioSource.
        Host.Press(KeyCode.RightShift);
        Host.Frame();
        Assert.NotNull(GameObject.Find("skidmark(Clone)"));
        Assert.True(scene.player.GetComponents<AudioSource>()[2].isPlaying);
    }

    [Fact]
    public void BoostDrainsTheMeterEndsWhenItIsEmptyAndBrakingCutsIt()
    {
        TrackScene scene = StartedRace();
        var stats = scene.player.GetComponent<Stats>();
        var car = scene.player.GetComponent<PlayerCarController>();
        Host.Press(KeyCode.LeftShift);
        Host.Run(0.3f);
        Host.Press(KeyCode.RightShift);
        Host.Frame();
        // Holding the brake ends boosting even though LeftShift is still held.
        Assert.False(scene.input.boosting);
        float left = stats.boostValue;
        Assert.InRange(left, 14, 16);
        Host.Run(0.5f);
        // While braking, the meter no longer drains.
        Assert.Equal(left, stats.boostValue);
        // The meter image shows boostValue out of 100, so 15 left gives a fill of 0.15.
        Assert.Equal(left / 100, car.boostMeter.GetComponent<Image>().fillAmount, 3);

        Host.Release(KeyCode.RightShift);
        Host.Release(KeyCode.LeftShift);
        // The frame with both keys up lets the next LeftShift press count as new.
        Host.Frame();
        Host.Press(KeyCode.LeftShift);
        Host.Run(1);
        // One second of boosting empties the meter, which ends boosting and turns the trail off.
        Assert.True(stats.boostValue <= 0);
        Assert.False(scene.input.boosting);
        Assert.False(car.trail0.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void BrakingFromRestReversesUntilTheBrakeIsReleased()
    {
        TrackScene scene = StartedRace();
        var car = scene.player.GetComponent<PlayerCarController>();
        Host.Press(KeyCode.RightShift);
        Host.Run(1);
        Assert.True(car.reversing);
        // The forward part of the velocity is between -1 and -9, so the kart moves backward.
        Assert.InRange(Vector3.Dot(scene.player.GetComponent<Rigidbody>().velocity, scene.player.transform.forward), -9, -1);
        Host.Release(KeyCode.RightShift);
        Host.Frame();
        Assert.False(car.reversing);
    }

    [Fact]
    public void SpaceStartsAndEndsADriftAndOnlyNonGroundHitsSound()
    {
        TrackScene scene = StartedRace();
        var car = scene.player.GetComponent<PlayerCarController>();
        Host.Press(KeyCode.Space);
        Host.Frame();
        // isDrifting is non-public, so Private reads it through reflection.
        Assert.True(Private<bool>(car, "isDrifting"));
        Host.Release(KeyCode.Space);
        Host.Frame();
        Assert.False(Private<bool>(car, "isDrifting"));

        // The second AudioSource is the crash sound. It stays silent while the kart touches only
        // the ground.
        AudioSource crash = scene.player.GetComponents<AudioSource>()[1];
        Assert.False(crash.isPlaying);
        // Placing a kart 1 unit to the side makes contact, and the crash sound starts.
        scene.karts[0].transform.position = scene.player.transform.position + Vector3.right;
        Host.Frame();
        Assert.True(crash.isPlaying);
    }

    [Fact]
    public void KeyboardAxesRampToFullWhileHeldDecayAfterReleaseAndReverseAtOnce()
    {
        // The countdown is not run out; these checks need only the input handler.
        var scene = new TrackScene();
        Host.Frame();
        Host.SetAxis("Vertical", 1);
        Host.Run(0.2f);
        // The axis ramps at 2 per second, so 0.2 s gives 0.4. After 0.8 s in all it is clamped at
        // 1.
        Assert.Equal(0.4f, scene.input.GetAxis("Vertical"), 2);
        Host.Run(0.6f);
        Assert.Equal(1, scene.input.GetAxis("Vertical"));
        Host.SetAxis("Vertical", 0);
        Host.Run(0.2f);
        // On release it decays at the same rate: 1 falls to 0.6 after 0.2 s, then to 0.
        Assert.Equal(0.6f, scene.input.GetAxis("Vertical"), 2);
        Host.Run(1);
        Assert.Equal(0, scene.input.GetAxis("Vertical"));

        Host.SetAxis("Horizontal", 1);
        Host.Run(3);
        Host.SetAxis("Horizontal", -1);
        Host.Frame();
        // Reversing direction jumps to -1 in one frame instead of ramping through 0.
        Assert.Equal(-1, scene.input.GetAxis("Horizontal"));
    }

    [Fact]
    public void TiltSteersWhenTouchIsTurnedOffOnAndroid()
    {
        // On Android, an isTouch of 0 switches steering to the accelerometer.
        PlayerPrefs.SetInt("isTouch", 0);
        Host.SetPlatform(RuntimePlatform.Android);
        TrackScene scene = StartedRace();
        Host.Tilt(new Vector3(-0.5f, 0, 0));
        Host.Run(2);
        // The tilt's x value becomes the horizontal axis without ramping.
        Assert.Equal(-0.5f, scene.input.GetAxis("Horizontal"));
        // No throttle axis is set, yet speed passes 5, so this mode drives forward by itself.
        Assert.True(scene.player.GetComponent<Rigidbody>().velocity.magnitude > 5);
        Assert.True(scene.player.transform.forward.x < -0.3f);
    }

    [Fact]
    public void TouchButtonsSteerAndBrakeOnAndroidByDefault()
    {
        // With no stored isTouch, Android uses the on-screen buttons.
        Host.SetPlatform(RuntimePlatform.Android);
        TrackScene scene = StartedRace();
        var buttons = scene.input.GetComponent<TouchInputHandler>();
        buttons.Clicked("right");
        Host.Run(2);
        Assert.True(scene.player.transform.forward.x > 0.3f);
        buttons.Clicked("left");
        // Holding left and right together cancels to a raw axis of 0.
        Assert.Equal(0, scene.input.GetAxisRaw("Horizontal"));
        buttons.Clicked("brake");
        // The brake button is read as the "brake" key until it is released.
        Assert.True(scene.input.GetKey("brake"));
        buttons.Released("brake");
        Assert.False(scene.input.GetKey("brake"));
    }
}
