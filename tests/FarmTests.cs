/*
 * Checks the fishing site, crow item drops, stick pickup and lantern with its oil bar. Each fact
 * spawns the script, enters its trigger with a player, and presses Interact or Lantern over
 * frames. Random.InitState fixes the random draws where catches or drops vary, and the loops
 * repeat until every kind of outcome has been seen at least once. After each step the facts read
 * back money, materials, shown objects and played sounds.
 */
using UnityEngine;
using Xunit;

public class FarmTests : EngineTest
{
    /// <summary>
    /// Runs one plain frame before the press and release.
    /// </summary>
    static void Interact()
    {
        Engine.Frame();
        Press("Interact");
    }

    [Fact]
    public void fishing_builds_the_rod_then_each_catch_pays_by_what_was_caught()
    {
        Random.InitState(3);
        var site = Engine.Spawn<fishingSite>();
        var trigger = site.gameObject.AddComponent<BoxCollider>();
        site.fishingRod.AddComponent<SpriteRenderer>().enabled = false;
        site.faseCompra = true;
        site.moneyCount = site.gameObject.AddComponent<moneyCount>();
        site.moneyCount.numStick = 9;
        site.moneyCount.numFiber = 6;
        foreach (var hidden in new[] { site.rope, site.hook, site.fish1, site.fish2, site.fish3, site.wheelTire, site.trophyBig, site.trophyMid, site.trophySmall, site.trophyTrash })
        {
            hidden.SetActive(false);
        }
        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        // Building the rod takes 8 sticks and 6 fibres (9 → 1, 6 → 0) and shows the rod sprite.
        // The rope and hook appear within 0.5 s, and the site is waiting by 1.8 s.
        Interact();
        Assert.Equal(1, site.moneyCount.numStick);
        Assert.Equal(0, site.moneyCount.numFiber);
        Assert.True(site.fishingRod.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.5f);
        Assert.True(site.rope.activeSelf && site.hook.activeSelf);
        Assert.False(site.faseWaiting);
        Engine.Run(1.3f);
        Assert.True(site.faseWaiting);

        // Each row is a catch: the object shown when caught, its trophy, and its coin pay (tire 0,
        // fish 120, 220 and 320).
        var catches = new[] { (site.wheelTire, site.trophyTrash, 0), (site.fish1, site.trophySmall, 120), (site.fish2, site.trophyMid, 220), (site.fish3, site.trophyBig, 320) };
        var seen = new bool[4];
        while (System.Array.IndexOf(seen, false) >= 0)
        {
            Interact();
            Assert.True(site.faseFishing);
            // A bite is expected 30 to 50 s after casting, with 0.2 s of slack for frame steps.
            Assert.InRange(Until(() => site.faseCatch, 51), 29.8f, 50.2f);
            Interact();
            // The kind is whichever catch object became active.
            int kind = System.Array.FindIndex(catches, c => c.Item1.activeSelf);
            var (shown, trophy, pay) = catches[kind];
            Engine.Run(2f);
            int coins = site.moneyCount.count;
            Interact();
            Assert.Equal(coins + pay, site.moneyCount.count);
            Assert.False(shown.activeSelf);
            Assert.True(trophy.activeSelf);
            // Only a paying catch starts the coin rise animation. The state is cleared so the next
            // catch is judged fresh.
            Assert.Equal(pay > 0, site.coinUI.state == "moneyRiseAnim");
            seen[kind] = true;
            site.coinUI.state = null;
            Engine.Run(0.5f);
            Assert.True(site.faseWaiting);
        }
    }

    [Fact]
    public void fishing_without_materials_plays_the_refusal_once_a_second()
    {
        var site = Engine.Spawn<fishingSite>();
        var trigger = site.gameObject.AddComponent<BoxCollider>();
        site.faseCompra = true;
        site.moneyCount = site.gameObject.AddComponent<moneyCount>();
        // Eight sticks and no fibres are not enough to build. Holding Interact for 2.5 s plays the
        // refusal three times, about once a second, and spends nothing.
        site.moneyCount.numStick = 8;
        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Input.SetButton("Interact", true);
        Engine.Run(2.5f);
        Assert.Equal(3, site.fishingRodAudio.played.Count);
        Assert.True(site.faseCompra);
        Assert.Equal(8, site.moneyCount.numStick);
    }

    [Fact]
    public void crows_drop_items_that_are_granted_once_each_pickup()
    {
        Random.InitState(1);
        var drops = Engine.Spawn<itemGen>();
        var trigger = drops.gameObject.AddComponent<BoxCollider>();
        trigger.enabled = false;
        drops.gameObject.AddComponent<AudioSource>();
        drops.moneyCount = drops.gameObject.AddComponent<moneyCount>();
        drops.timeToStart = 5;
        drops.timeToGenerateAgain = 1;
        drops.crowGiveEntity.SetActive(false);
        drops.stickItem.SetActive(false);
        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        // While the player's time is not running, nothing is chosen even after 10 s. Once it runs,
        // the first item is picked between 4.8 and 5.2 s, matching timeToStart 5.
        Engine.Run(10, 0.1f);
        Assert.Equal(0, drops.randomSelectItem);
        drops.playerController.timeIsRunning = true;
        Engine.Run(4.8f, 0.1f);
        Assert.Equal(0, drops.randomSelectItem);
        Engine.Run(0.4f, 0.1f);
        Assert.NotEqual(0, drops.randomSelectItem);

        var counts = new System.Func<int>[] { () => drops.moneyCount.numStick, () => drops.moneyCount.numFiber, () => drops.moneyCount.numIrisCoin };
        var icons = new[] { drops.stickIcon, drops.fiberIcon, drops.irisCoinIcon };
        var entries = new[] { drops.stickRecycler, drops.fiberRecycler, drops.coinRecycler };
        var unlocked = new System.Func<bool>[] { () => drops.recycler.stickUnlock, () => drops.recycler.fiberUnlock, () => drops.recycler.coinUnlock };
        foreach (var icon in icons) icon.SetActive(false);
        var granted = new int[3];
        while (granted[2] == 0 || granted[1] == 0 || granted[0] == 0)
        {
            Until(() => drops.filled, 2000);
            Assert.True(drops.crowGiveEntity.activeSelf);
            // randomSelectItem must be -1, -2 or -3 for the arrays below. For example, -(-2) - 1
            // gives kind 1, the fibre.
            int kind = -drops.randomSelectItem - 1;
            // The pickup trigger turns on about 3 s after the drop, with the outline shown. The
            // chosen item stays the same while it waits.
            Engine.Run(2.9f, 0.1f);
            Assert.False(trigger.enabled);
            Engine.Run(0.2f, 0.1f);
            Assert.True(trigger.enabled);
            Assert.True(drops.outlineStick.activeSelf);
            Engine.Run(5f, 0.1f);
            Assert.Equal(-kind - 1, drops.randomSelectItem);

            // Two presses take the item. Each pickup adds exactly one of its kind and turns on its
            // icon, its recycler entry and its unlock flag.
            Press("Interact");
            Press("Interact");
            granted[kind]++;
            Assert.Equal(granted[kind], counts[kind]());
            Assert.True(icons[kind].activeSelf && entries[kind].activeSelf && unlocked[kind]());
        }
    }

    [Fact]
    public void a_stick_is_taken_once_from_inside_its_trigger()
    {
        var stick = Engine.Spawn<takeStick>();
        var trigger = stick.gameObject.AddComponent<BoxCollider>();
        var sound = stick.gameObject.AddComponent<AudioSource>();
        stick.moneyCount = stick.gameObject.AddComponent<moneyCount>();
        stick.stickIcon.SetActive(false);
        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Assert.True(stick.outlineStick.activeSelf);
        // Two presses still give one stick and one sound.
        Press("Interact");
        Press("Interact");
        Assert.Equal(1, stick.moneyCount.numStick);
        Assert.Single(sound.played);
        Assert.True(stick.stickIcon.activeSelf && stick.stickRecycler.activeSelf);
        Assert.False(stick.stickItem.activeSelf);
        Assert.True(stick.recycler.stickUnlock);
    }

    /// <summary>
    /// Builds a lit, equipped lantern whose oil bar burns at rate 10. The fact below expects about
    /// 90 oil left after 1 s.
    /// </summary>
    static lantern Lantern()
    {
        var lamp = Engine.Spawn<lantern>();
        var oil = lamp.oilManager.AddComponent<oilBar>();
        oil.lantern = lamp;
        oil.burnRate = 10;
        lamp.lanternImg.AddComponent<SpriteRenderer>();
        lamp.intensityOn = 2;
        lamp.lanternLight.intensity = 2;
        lamp.player.SetBool("lanternEquipped", true);
        return lamp;
    }

    /// <summary>
    /// Holds Lantern over two frames, then releases it, so the game sees one down edge and one up
    /// edge.
    /// </summary>
    static void ToggleLantern()
    {
        Input.SetButton("Lantern", true);
        Engine.Frame();
        Press("Lantern");
    }

    [Fact]
    public void the_lantern_switches_burns_oil_goes_out_empty_and_relights_on_refill()
    {
        var lamp = Lantern();
        var oil = lamp.oilManager.GetComponent<oilBar>();
        Engine.Run(1f);
        Assert.InRange(oil.oilAmount, 89.8f, 90.2f);

        // Switching off plays the unequip clip and dims the light to 0 within 0.5 s. The oil stops
        // burning while the lantern is off.
        ToggleLantern();
        Assert.False(lamp.player.GetBool("lanternEquipped"));
        Assert.Equal(lamp.lanternUnequipSFX, lamp.lanternSFX.played[^1].clip);
        Engine.Run(0.5f);
        Assert.Equal(0, lamp.lanternLight.intensity);
        float left = oil.oilAmount;
        Engine.Run(1f);
        Assert.Equal(left, oil.oilAmount);

        ToggleLantern();
        Assert.True(lamp.player.GetBool("lanternEquipped"));
        Assert.Equal(lamp.lanternEquipSFX, lamp.lanternSFX.played[^1].clip);
        Engine.Run(0.5f);
        Assert.Equal(2, lamp.lanternLight.intensity);

        // At 10 a second the oil runs out within 10 s. A second later the light, sprite and glow
        // are off, and the empty sound has played once.
        Until(() => oil.empty, 10);
        Engine.Run(1f);
        Assert.Equal(0, lamp.lanternLight.intensity);
        Assert.Same(lamp.lanternOff, lamp.lanternImg.GetComponent<SpriteRenderer>().sprite);
        Assert.False(lamp.lanternLightImg.activeSelf);
        Assert.Single(lamp.lanternEmptyOil.played);

        // Both oilBarRefill and refillOil are called, and the light is back within 0.6 s.
        oil.oilBarRefill();
        lamp.refillOil();
        Engine.Run(0.6f);
        Assert.Equal(2, lamp.lanternLight.intensity);
        Assert.Same(lamp.lanternOn, lamp.lanternImg.GetComponent<SpriteRenderer>().sprite);
        Assert.True(lamp.lanternLightImg.activeSelf);
    }

    [Fact]
    public void a_dead_player_puts_the_lantern_away_for_good()
    {
        var lamp = Lantern();
        Engine.Frame();
        // Death turns the lantern off. A later toggle plays nothing and leaves lanternUnequipped
        // false.
        lamp.playerController.isDead = true;
        Engine.Frame();
        Assert.False(lamp.player.GetBool("lanternEquipped"));
        ToggleLantern();
        Assert.Empty(lamp.lanternSFX.played);
        Assert.False(lamp.lanternUnequipped);
    }
}
