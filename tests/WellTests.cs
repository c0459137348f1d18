/*
 * Drives a well through a simulated player. Holding Interact inside its trigger fills water over
 * time, and filling stops at the cap with the handle stopping. Raising the cap starts filling
 * again, and leaving the trigger stops the spin and the sound.
 */
using UnityEngine;
using Xunit;

public class WellTests : EngineTest
{
    [Fact]
    public void holding_interact_at_the_well_fills_water_until_max_and_stops_on_leaving()
    {
        var well = Engine.Spawn<getWater>();
        var trigger = well.gameObject.AddComponent<BoxCollider>();
        var money = well.gameManager.AddComponent<moneyCount>();
        money.maxWater = 10;
        var player = Player();
        Engine.Enter(player.GetComponent<BoxCollider>(), trigger);
        // This frame registers the trigger entry before Interact is held.
        Engine.Frame();

        Input.SetButton("Interact", true);
        Engine.Run(1f);
        // One second gives about 8, so the fill rate is roughly 8 per second.
        Assert.InRange(money.water, 7.8f, 8.2f);
        Assert.True(well.handle.GetBool("spin"));
        Assert.True(well.sfx.activeSelf);

        Engine.Run(1f);
        Assert.True(money.water > 9.98f);
        Assert.False(well.handle.GetBool("spin"));
        float full = money.water;
        Engine.Run(0.5f);
        // The water stays exactly at the cap while Interact stays held.
        Assert.Equal(full, money.water);

        // Raising the cap while still holding Interact makes the handle spin again.
        money.maxWater = 30;
        Engine.Run(0.5f);
        Assert.True(well.handle.GetBool("spin"));
        Engine.Exit(player.GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Assert.False(well.handle.GetBool("spin"));
        Assert.False(well.sfx.activeSelf);
    }
}
