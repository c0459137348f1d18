/*
 * Base for the test classes. It resets the shared static engine before each fact and offers
 * helpers for a tagged player, inactive objects, an event system, button presses and waiting on a
 * condition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world; the engine stand-in's state is static.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    protected static GameObject Player()
    {
        // The Player tag and BoxCollider let this object be passed to Engine.Enter.
        var player = new GameObject("player") { tag = "Player" };
        player.AddComponent<BoxCollider>();
        return player;
    }

    protected static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    protected static void Events()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    protected static GameObject[] Objects(int count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject("object" + i);
            objects[i].SetActive(false);
        }
        return objects;
    }

    /// <summary>Runs frames of dt until the condition holds, and gives the seconds that took.</summary>
    protected static float Until(System.Func<bool> condition, float limit, float dt = 0.1f)
    {
        float elapsed = 0;
        while (!condition())
        {
            // The limit is checked before each frame. With limit 7 and dt 0.1, the call fails once
            // 7 s have passed without the condition.
            Assert.True(elapsed < limit, "not within " + limit + " s");
            Engine.Frame(dt);
            elapsed += dt;
        }
        return elapsed;
    }

    /// <summary>
    /// Down on one frame, up on the next.
    /// </summary>
    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }
}
