using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty world.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest() => Engine.Reset();

    // One frame with the key going down, then one with it released.
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Run(1);
        Input.SetKey(key, false);
        Engine.Run(1);
    }

    protected static string[] Posted(GameObject on = null) =>
        AkSoundEngine.posted.Where(p => on == null || p.gameObject == on).Select(p => p.eventName).ToArray();
}
