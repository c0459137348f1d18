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
        var player = new GameObject("player") { tag = "Player" };
        player.AddComponent<BoxCollider>();
        return player;
    }

    protected static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    protected static void Events()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }
}
