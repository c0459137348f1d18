/*
 * Exercises the creatures and hazards: the patrolling enemy, the deer that turns into a wendigo,
 * the candle house with its shadow monster, the shadow's slowing field, the cabin safe zone and
 * the jump scare. Each helper builds one of them with a NavMeshAgent, colliders and short, fixed
 * timings, and stub objects from At serve as waypoints and spawn points. Contact and sensing are
 * driven by simulated trigger entries and exits, and time is advanced in runs placed just before
 * and just after each expected change. Positions are compared with tolerances because movement
 * comes from the agent speed.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class MonsterTests : EngineTest
{
    static GameObject At(float x)
    {
        var go = new GameObject("at" + x);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    static enemyController Enemy(GameObject player)
    {
        Events();
        var enemy = Engine.Spawn<enemyController>();
        // Speed 10 makes each 10-unit patrol leg take about one second, which the timings below
        // rely on.
        enemy.gameObject.AddComponent<NavMeshAgent>().speed = 10;
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.player = player.transform;
        enemy.playerController = player;
        enemy.gameOverPanel.SetActive(false);
        enemy.loop1Item.SetActive(false);
        enemy.loop1.monster = enemy.gameObject;
        // loop1 is set to return the enemy after 3 seconds at a spawn point on the origin.
        enemy.loop1.timeToReturn = 3;
        enemy.loop1.spawnPoint = At(0).transform;
        return enemy;
    }

    [Fact]
    public void the_enemy_patrols_its_waypoints_facing_its_way_and_chases_when_told()
    {
        var player = Player();
        player.transform.position = new Vector3(0, 0, 30);
        var enemy = Enemy(player);
        // The player sits 30 units away on z, so only the two waypoints at x=10 and x=-10 steer
        // the enemy.
        enemy.waypoints = new[] { At(10), At(-10) };
        Engine.Run(0.5f);
        // Half a second in, the enemy is on the negative side heading to -10, and a monster x
        // scale of 0.2 marks that facing.
        Assert.True(enemy.transform.position.x < 0);
        Assert.Equal(0.2f, enemy.monster.localScale.x);
        // By 2 seconds it has reached -10 and turned toward +10, flipping the scale to -0.2; by 4
        // seconds it has turned again and the scale is back to 0.2.
        Engine.Run(1.5f);
        Assert.True(enemy.transform.position.x > -10);
        Assert.Equal(-0.2f, enemy.monster.localScale.x);
        Engine.Run(2f);
        Assert.Equal(0.2f, enemy.monster.localScale.x);

        // followPlayer overrides the patrol; 4 seconds at speed 10 cover the 30 units to the
        // player's z.
        enemy.followPlayer = true;
        Engine.Run(4f);
        Assert.Equal(30, enemy.transform.position.z, 2);
    }

    [Fact]
    public void touching_the_player_kills_once_then_the_enemy_patrols_again()
    {
        var player = Player();
        player.AddComponent<playerController>();
        var enemy = Enemy(player);
        Engine.Frame();
        // Entering the enemy's box starts one attack, kills the player, shows game over and
        // focuses retry.
        Engine.Enter(player.GetComponent<BoxCollider>(), enemy.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.True(enemy.body.GetBool("attack"));
        Assert.Single(enemy.attackSource.played);
        Assert.True(player.GetComponent<playerController>().isDead);
        Assert.True(enemy.gameOverPanel.activeSelf);
        Assert.Same(enemy.retryFirstButton, Selected);
        // Leaving and re-entering must not attack again: the attack sound is still single after
        // 2.7 seconds.
        Engine.Exit(player.GetComponent<BoxCollider>(), enemy.GetComponent<BoxCollider>());
        Engine.Enter(player.GetComponent<BoxCollider>(), enemy.GetComponent<BoxCollider>());
        Engine.Run(2.7f);
        Assert.Single(enemy.attackSource.played);
        Assert.False(enemy.goHome);
        // Between 2.7 and 2.8 seconds the enemy switches to goHome with the Move animation and
        // drops the chase.
        Engine.Run(0.1f);
        Assert.True(enemy.goHome && enemy.body.GetBool("Move"));
        Assert.False(enemy.followPlayer);
    }

    [Fact]
    public void sent_home_the_enemy_leaves_the_map_and_loop1_brings_it_back_chasing()
    {
        var player = Player();
        var enemy = Enemy(player);
        // With goHome and leave set the enemy heads off the map, and Until waits up to 10 seconds
        // for it to deactivate.
        enemy.waypoints = new[] { At(0), At(70) };
        enemy.followPlayer = enemy.goHome = true;
        enemy.waypoint1.SetBool("leave", true);
        Until(() => !enemy.gameObject.activeSelf, 10);
        // On leaving it clears goHome and both leave flags and activates loop1Item, which times
        // its return.
        Assert.False(enemy.goHome);
        Assert.False(enemy.waypoint1.GetBool("leave") || enemy.waypoint2.GetBool("leave"));
        Assert.True(enemy.loop1Item.activeSelf);
        // 2.9 seconds is just short of timeToReturn 3; by 3.1 the enemy is back, chasing, at the
        // spawn point x=0.
        Engine.Run(2.9f);
        Assert.False(enemy.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(enemy.gameObject.activeSelf && enemy.followPlayer);
        Assert.Equal(0, enemy.transform.position.x, 0);
    }

    static wendigoController Wendigo(GameObject player)
    {
        Events();
        var wendigo = Engine.Spawn<wendigoController>();
        wendigo.gameObject.AddComponent<NavMeshAgent>();
        // The sphere is the sensing range and starts enabled; the box is the kill collider and
        // starts disabled.
        wendigo.gameObject.AddComponent<SphereCollider>().radius = 5;
        wendigo.gameObject.AddComponent<BoxCollider>().enabled = false;
        wendigo.waypoint2.transform.position = new Vector3(20, 0, 0);
        wendigo.player = player.transform;
        wendigo.playerController = player;
        wendigo.deerSpeed = 1;
        wendigo.wendigoSpeed = 6;
        // The deer idles after 2 seconds of walking and walks again after 1 second of idling, at
        // speed 1; the wendigo runs at 6.
        wendigo.timeToIdle = 2;
        wendigo.timeToWalk = 1;
        wendigo.wendigoEntity.SetActive(false);
        return wendigo;
    }

    [Fact]
    public void the_deer_walks_and_idles_in_turns_and_senses_less_at_night()
    {
        var wendigo = Wendigo(Player());
        var agent = wendigo.GetComponent<NavMeshAgent>();
        // At 2.1 seconds the deer is idle with agent speed 0; one second later it walks at
        // deerSpeed with its walk sound.
        Engine.Run(2.1f);
        Assert.True(wendigo.animDeer.GetBool("idle"));
        Assert.Equal(0, agent.speed);
        Engine.Run(1f);
        Assert.False(wendigo.animDeer.GetBool("idle"));
        Assert.Equal(1, agent.speed);
        Assert.True(wendigo.deerWalkSound.isPlaying);
        Assert.Equal(5, wendigo.GetComponent<SphereCollider>().radius);
        wendigo.lightCycle.isNight = true;
        Engine.Frame();
        // At night the sensing radius is divided by 1.65, so 5 becomes about 3.0303.
        Assert.Equal(5 / 1.65f, wendigo.GetComponent<SphereCollider>().radius, 4);
    }

    [Fact]
    public void sensed_the_wendigo_transforms_chases_and_kills_on_contact()
    {
        var player = Player();
        player.AddComponent<playerController>();
        // Placed 12 units away so sensing comes from the simulated trigger, not from contact.
        player.transform.position = new Vector3(12, 0, 0);
        var wendigo = Wendigo(player);
        Engine.Frame();
        Engine.Enter(player.GetComponent<BoxCollider>(), wendigo.GetComponent<SphereCollider>());
        // Within half a second of sensing, the roar plays, the sphere gives way to the kill box
        // and the wendigo form appears, but it cannot kill yet.
        Engine.Run(0.5f);
        Assert.True(wendigo.roarSound.activeSelf);
        Assert.False(wendigo.GetComponent<SphereCollider>().enabled);
        Assert.True(wendigo.GetComponent<BoxCollider>().enabled);
        Assert.True(wendigo.wendigoEntity.activeSelf);
        Assert.False(wendigo.canKill);
        // By 1.5 seconds it can kill and chases at wendigoSpeed 6.
        Engine.Run(1f);
        Assert.True(wendigo.canKill);
        Assert.Equal(6, wendigo.GetComponent<NavMeshAgent>().speed);

        Engine.Enter(player.GetComponent<BoxCollider>(), wendigo.GetComponent<BoxCollider>());
        Engine.Run(0.5f);
        Assert.True(player.GetComponent<playerController>().isDead);
        Assert.True(wendigo.gameOverPanel.activeSelf && wendigo.eatSound.activeSelf);
        Assert.Same(wendigo.retryFirstButton, Selected);
        // canKill is still true 7 seconds after the kill, so a kill does not start the change back
        // to the deer.
        Engine.Run(7f);
        Assert.True(wendigo.canKill);
    }

    [Fact]
    public void an_unfed_wendigo_turns_back_into_the_deer_and_senses_again_later()
    {
        var player = Player();
        var wendigo = Wendigo(player);
        Engine.Frame();
        Engine.Enter(player.GetComponent<BoxCollider>(), wendigo.GetComponent<SphereCollider>());
        Engine.Run(1.5f);
        // The player leaves the sensing range at 1.5 seconds without being caught.
        Engine.Exit(player.GetComponent<BoxCollider>(), wendigo.GetComponent<SphereCollider>());
        // By 7.5 seconds the wendigo has given up: canKill is false and the kill box is off.
        Engine.Run(6f);
        Assert.False(wendigo.canKill);
        Assert.False(wendigo.GetComponent<BoxCollider>().enabled);
        // Half a second later the deer is back but sensing stays off; five more seconds re-enable
        // the sphere.
        Engine.Run(0.5f);
        Assert.True(wendigo.deerEntity.activeSelf);
        Assert.False(wendigo.wendigoEntity.activeSelf);
        Assert.False(wendigo.GetComponent<SphereCollider>().enabled);
        Engine.Run(5f);
        Assert.True(wendigo.GetComponent<SphereCollider>().enabled);
    }

    static candleMonster Candles(GameObject player, out shadowMonsterController shadow)
    {
        Events();
        var candles = Engine.Spawn<candleMonster>();
        candles.gameObject.AddComponent<AudioSource>();
        candles.gameObject.AddComponent<BoxCollider>();
        candles.timeWorking = true;
        candles.timer = 100;
        shadow = Engine.Spawn<shadowMonsterController>();
        shadow.gameObject.AddComponent<NavMeshAgent>();
        shadow.gameObject.AddComponent<BoxCollider>().enabled = false;
        shadow.gameObject.AddComponent<AudioSource>();
        shadow.transform.position = new Vector3(5, 0, 0);
        shadow.playerController = player.GetComponent<playerController>();
        shadow.player = player.transform;
        // The shadow's own candleMonster is disabled and its reference pointed at the spawned
        // candles, so one candle timer drives everything.
        shadow.candleMonster.enabled = false;
        shadow.candleMonster = candles;
        // runHide lets the shadow's hide sequence run after the chase; the rising-timer fact
        // clears it.
        shadow.runHide = true;
        // The shadow waits inactive at x=5 until the candles summon it.
        shadow.gameObject.SetActive(false);
        candles.shadowMonster = shadow.gameObject;
        candles.shadowBed.SetActive(false);
        return candles;
    }

    [Fact]
    public void candles_burn_out_in_the_house_the_shadow_chases_then_hides_and_resets()
    {
        var player = Player();
        // regularSpeed 2 is the speed the shadow must restore when it leaves.
        player.AddComponent<playerController>().regularSpeed = 2;
        var candles = Candles(player, out var shadow);
        var house = candles.GetComponent<BoxCollider>();
        Engine.Enter(player.GetComponent<BoxCollider>(), house);
        // Ten seconds inside take the timer from 100 to about 84.5, roughly 1.55 per second.
        Engine.Run(10f, 0.1f);
        Assert.InRange(candles.timer, 84.2f, 84.8f);
        // Crossing 66 puts out the third candle, shows its smoke and plays one sound.
        Until(() => candles.timer <= 66, 13);
        Engine.Frame();
        Assert.False(candles.candleLight3.activeSelf);
        Assert.True(candles.smokePart3.activeSelf);
        Assert.Single(candles.GetComponent<AudioSource>().played);
        Engine.Exit(player.GetComponent<BoxCollider>(), house);
        // Two seconds outside relight candle 3, so the timer climbs back above 66 while the player
        // is away.
        Engine.Run(2f, 0.1f);
        Assert.True(candles.candleLight3.activeSelf);
        Engine.Enter(player.GetComponent<BoxCollider>(), house);
        Until(() => candles.timer <= 33, 30);
        Engine.Frame();
        Assert.False(candles.candleLight2.activeSelf);

        // The shadow appears once the last candle goes out; a 60 Hz step keeps the spawn moment
        // precise.
        Until(() => shadow.gameObject.activeSelf, 30, 1f / 60f);
        Assert.False(candles.candleLight1.activeSelf);
        Assert.Equal("shadowSpawn", candles.shadowMonsterAnim.state);
        Assert.Equal("shadowMonsterSoundIn", candles.shadowSound.state);
        Assert.True(candles.shadowBed.activeSelf);
        // It starts chasing, with its kill box enabled, between 3.6 and 3.8 seconds after
        // spawning.
        Engine.Run(3.6f);
        Assert.False(shadow.followPlayer);
        Engine.Run(0.2f);
        Assert.True(shadow.followPlayer && shadow.GetComponent<BoxCollider>().enabled);

        // Speed is lowered by hand so the later restore to regularSpeed 2 is visible.
        player.GetComponent<playerController>().speed = 1;
        Engine.Run(26.4f, 0.1f);
        // After 26.4 more seconds the shadow's circle fades out and the player's speed is back to
        // 2.
        Assert.Equal("circleShadowOut", shadow.circleShadow.state);
        Assert.Equal(2, player.GetComponent<playerController>().speed);
        // Five seconds later the shadow is hidden back at x=5, and the candles are reset to 100
        // and lit.
        Engine.Run(5f, 0.1f);
        Assert.False(shadow.gameObject.activeSelf);
        Assert.Equal(5, shadow.transform.position.x);
        Assert.Equal(100, candles.timer, 0);
        Assert.True(candles.candleLight1.activeSelf);
    }

    [Fact]
    public void the_shadow_catching_the_player_ends_the_game_and_hides()
    {
        var player = Player();
        player.AddComponent<playerController>();
        var candles = Candles(player, out var shadow);
        // A timer just below zero summons the shadow at once; 3.8 seconds covers its spawn delay.
        candles.timer = -0.5f;
        Engine.Run(3.8f);
        // Contact starts the attack, kills the player, shows game over and focuses retry; one
        // second later the shadow hides.
        Engine.Enter(player.GetComponent<BoxCollider>(), shadow.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.True(shadow.shadowAnim.GetBool("attack"));
        Assert.True(player.GetComponent<playerController>().isDead);
        Assert.True(shadow.gameOverPanel.activeSelf);
        Assert.Same(shadow.retryFirstButton, Selected);
        Engine.Run(1f);
        Assert.True(shadow.shadowAnim.GetBool("hide"));
    }

    [Fact]
    public void the_candle_timer_rising_back_through_zero_summons_no_second_shadow()
    {
        var candles = Candles(Player(), out var shadow);
        shadow.runHide = false; // no hide timer, so nothing relights the candles
        candles.timer = -0.5f;
        // From -0.5 the timer rises over 100 seconds to between 4 and 5, crossing zero upward.
        Engine.Run(100f, 0.1f);
        Assert.InRange(candles.timer, 4, 5);
    }

    [Fact]
    public void the_shadow_slows_the_player_in_range_and_sprinting_returns_later()
    {
        var player = Player();
        var walker = player.AddComponent<playerController>();
        // Walking speed 5 and a run multiplier of 2 give 5 units per second walking and 10
        // running.
        walker.speed = walker.regularSpeed = 5;
        walker.runSpeedMultiplier = 2;
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1f);
        Assert.Equal(5, player.transform.position.x, 1);
        Input.SetButton("Run", true);
        Engine.Run(1f);
        Assert.True(walker.isRunning);
        // One second walking plus one second running: 5 + 10 = 15.
        Assert.Equal(15, player.transform.position.x, 1);
        Input.SetButton("Run", false);
        Engine.Frame();
        Assert.Equal(5, walker.speed);

        var slow = Engine.Spawn<slowDownPlayer>();
        slow.playerController = walker;
        // The shadow controller is disabled, so only its followPlayer flag decides whether the
        // field slows.
        slow.shadowMonsterController.enabled = false;
        slow.shadowMonsterController.followPlayer = true;
        var range = slow.gameObject.AddComponent<BoxCollider>();
        Engine.Frame();
        Engine.Enter(player.GetComponent<BoxCollider>(), range);
        Engine.Run(1.3f);
        // After 1.3 seconds in range the speed has eased from 5 to 3.4, and holding Run does not
        // start a sprint.
        Assert.Equal(3.4f, walker.speed, 3);
        Input.SetButton("Run", true);
        Engine.Frame();
        Assert.False(walker.isRunning);
        // Leaving restores speed 5 at once, but sprinting stays blocked for about 2 seconds: still
        // blocked at 1.9, allowed by 2.1.
        Engine.Exit(player.GetComponent<BoxCollider>(), range);
        Engine.Frame();
        Assert.Equal(5, walker.speed);
        Engine.Run(1.9f);
        Assert.False(walker.isRunning);
        Engine.Run(0.2f);
        Assert.True(walker.isRunning);

        // With the shadow not chasing the field has no effect; Run is still held, so the speed is
        // 5 × 2 = 10.
        slow.shadowMonsterController.followPlayer = false;
        Engine.Enter(player.GetComponent<BoxCollider>(), range);
        Engine.Run(0.5f);
        Engine.Exit(player.GetComponent<BoxCollider>(), range);
        Assert.Equal(10, walker.speed);

        // A dead player ignores the held horizontal input and stays put.
        walker.isDead = true;
        float x = player.transform.position.x;
        Engine.Run(1f);
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void the_cabin_shelters_the_player_and_fades_its_front()
    {
        var cabin = Engine.Spawn<safeZone>();
        var inside = cabin.gameObject.AddComponent<BoxCollider>();
        // Both controllers are disabled so only the safe zone changes their followPlayer flags.
        cabin.enemy.AddComponent<enemyController>().enabled = false;
        cabin.wendigo.AddComponent<wendigoController>().enabled = false;
        // Each tuple holds a wall object, its animator, its see-through material and its opaque
        // material.
        var walls = new[] { (cabin.cabinFront, cabin.cabinFrontAnim, cabin.cabinFrontFade, cabin.cabinFrontOpaque), (cabin.cabinRoof, cabin.cabinRoofAnim, cabin.cabinRoofFade, cabin.cabinRoofOpaque), (cabin.cabinDoor, cabin.cabinDoorAnim, cabin.cabinDoorFade, cabin.cabinDoorOpaque) };
        foreach (var wall in walls) wall.Item1.AddComponent<MeshRenderer>();
        cabin.enemy.GetComponent<enemyController>().followPlayer = true;
        var player = Player();
        Engine.Enter(player.GetComponent<BoxCollider>(), inside);
        // Inside, the enemy stops chasing, the fireplace lights, the outside note is off, and
        // every wall animates to see-through.
        Engine.Run(0.1f);
        Assert.False(cabin.enemy.GetComponent<enemyController>().followPlayer);
        Assert.True(cabin.fireplaceAnim.GetBool("Inside"));
        Assert.False(cabin.clownNoteAnim.GetBool("outside"));
        foreach (var (wall, anim, fade, opaque) in walls)
        {
            Assert.True(anim.GetBool("inside"));
            Assert.Same(fade, wall.GetComponent<MeshRenderer>().material);
        }

        // Exiting resumes both chases and flips the fireplace and note at once, while the walls
        // change back later.
        Engine.Exit(player.GetComponent<BoxCollider>(), inside);
        Assert.True(cabin.enemy.GetComponent<enemyController>().followPlayer && cabin.wendigo.GetComponent<wendigoController>().followPlayer);
        Assert.False(cabin.fireplaceAnim.GetBool("Inside"));
        Assert.True(cabin.clownNoteAnim.GetBool("outside"));
        // At 0.25 seconds the door is still see-through; by 0.35 every wall is opaque again.
        Engine.Run(0.25f);
        Assert.Same(cabin.cabinDoorFade, cabin.cabinDoor.GetComponent<MeshRenderer>().material);
        Engine.Run(0.1f);
        foreach (var (wall, anim, fade, opaque) in walls)
        {
            Assert.False(anim.GetBool("inside"));
            Assert.Same(opaque, wall.GetComponent<MeshRenderer>().material);
        }
    }

    static screamerPercentageAtEnter Screamer()
    {
        var scare = Engine.Spawn<screamerPercentageAtEnter>();
        scare.gameObject.AddComponent<BoxCollider>();
        // A separate default follow target lets the checks see the camera being taken and handed
        // back.
        scare.virtualCamera.m_Follow = new GameObject("defaultFollow").transform;
        scare.animator.SetActive(false);
        // Cooldown of 5 seconds, camera back after 1 second, object destroyed after 2.
        scare.timer = 5;
        scare.dayScreamer = true;
        scare.timeToRecoverCam = 1;
        scare.timeToDestroyThis = 2;
        return scare;
    }

    static void Visit(screamerPercentageAtEnter scare, GameObject player)
    {
        Engine.Enter(player.GetComponent<BoxCollider>(), scare.GetComponent<BoxCollider>());
        Engine.Frame();
        Engine.Exit(player.GetComponent<BoxCollider>(), scare.GetComponent<BoxCollider>());
    }

    [Fact]
    public void a_jump_scare_fires_after_its_cooldown_and_is_gone_afterwards()
    {
        var scare = Screamer();
        var defaultFollow = scare.virtualCamera.m_Follow;
        scare.probability = 100;
        var player = Player();
        Engine.Run(5.1f);
        Visit(scare, player);
        Assert.Same(scare.newFollowObj, scare.virtualCamera.m_Follow);
        Assert.Single(scare.source.played);
        Assert.True(scare.animator.activeSelf);
        Engine.Run(1f);
        Assert.Same(defaultFollow, scare.virtualCamera.m_Follow);
        Engine.Run(1f);
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(scare == null);
    }

    [Fact]
    public void a_jump_scare_waits_out_its_cooldown_and_time_of_day_and_a_missed_day_roll_raises_the_chance()
    {
        var scare = Screamer();
        // -1 plus the 10-point raise on a missed roll gives the 9 checked below.
        scare.probability = -1;
        scare.probAumentPerTry = 10;
        var player = Player();
        // Before the 5-second cooldown a visit leaves the probability untouched.
        Visit(scare, player);
        Assert.Equal(-1, scare.probability);
        Engine.Run(5.1f);
        // After the cooldown, with dayScreamer set, a night visit is ignored as well.
        scare.lightCycle.isNight = true;
        Visit(scare, player);
        Assert.Equal(-1, scare.probability);

        scare.lightCycle.isNight = false;
        // A daytime visit rolls and misses, raising -1 to 9 without a sound; an immediate revisit
        // leaves 9, so the roll does not repeat right away.
        Visit(scare, player);
        Assert.Equal(9, scare.probability);
        Assert.Empty(scare.source.played);
        Visit(scare, player);
        Assert.Equal(9, scare.probability);
    }
}
