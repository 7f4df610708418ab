using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared engine: no objects, time 0, no stored prefs, no input.</summary>
public abstract class EngineTest
{
    protected EngineTest() => Host.Reset();

    /// <summary>Builds the example's track scene and runs the countdown out, so the race has started.</summary>
    protected static TrackScene StartedRace()
    {
        var scene = new TrackScene();
        Host.Run(4.1f);
        return scene;
    }

    protected static T Private<T>(object owner, string field) =>
        (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
}
