/*
 * Drives the ambient sound, footstep, grass, leaf, saw, FPS, flip and scrolling scripts frame by
 * frame through Engine, then checks what they play, show and scale. Each fact spawns its object,
 * wires the fields the script reads, and advances time with Engine.Frame, Engine.Run or the
 * inherited Until, so timing checks are ranges about a frame wide. Audio checks read
 * AudioSource.played, whose entries are (clip, volume, pitch) in the order they played.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : EngineTest
{
    [Fact]
    public void ambience_plays_day_and_night_clips_sooner_by_day_and_nothing_from_an_empty_set()
    {
        var ambience = Engine.Spawn<randomSoundEveryTime>();
        var source = ambience.gameObject.AddComponent<AudioSource>();
        var trigger = ambience.gameObject.AddComponent<BoxCollider>();
        ambience.dayAudioClips = new[] { new AudioClip() };
        ambience.nightAudioClips = new[] { new AudioClip() };
        ambience.soundCD = 10;
        ambience.dayPitch = 1.2f;
        ambience.dayVolume = 0.5f;
        ambience.nightPitch = 0.8f;
        ambience.nightVolume = 0.3f;
        // The first frame already plays a day clip with the day volume 0.5 and pitch 1.2.
        Engine.Frame();
        Assert.Equal((ambience.dayAudioClips[0], 0.5f, 1.2f), Assert.Single(source.played));
        // With the player inside the trigger, the next day clip is expected 5.7 to 6 s later, well
        // under the soundCD of 10.
        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        Assert.InRange(Until(() => source.played.Count == 2, 7), 5.7f, 6f);
        // Night switches to the night clip with volume 0.3 and pitch 0.8, and the gap is the full
        // 10 s, give or take one 0.1 s frame.
        ambience.lightCycle.isNight = true;
        Assert.InRange(Until(() => source.played.Count == 3, 11), 9.9f, 10.1f);
        Assert.Equal((ambience.nightAudioClips[0], 0.3f, 0.8f), source.played[2]);
        // An empty night set plays nothing over 11 s, longer than one 10 s gap.
        ambience.nightAudioClips = new AudioClip[0];
        Engine.Run(11f, 0.1f);
        Assert.Equal(3, source.played.Count);
    }

    [Fact]
    public void footsteps_sound_and_smoke_by_ground()
    {
        var steps = Engine.Spawn<footSteps>();
        steps.source = steps.gameObject.AddComponent<AudioSource>();
        steps.wood = new Color(1, 0, 0, 1);
        steps.cropDirt = new Color(0, 1, 0, 1);
        steps.grass = new Color(0, 0, 1, 1);
        // Each row gives the ground, the expected clip, the volume range, the pitch range and the
        // smoke colour. Stone reuses the wood clip and colour but is quieter and higher. Grass is
        // the row with all three flags false, and it reuses the dirt clip.
        var grounds = new[]
        {
            ("wood", steps.woodStep, 0.34f, 0.58f, 0.8f, 1.2f, steps.wood),
            ("dirt", steps.dirtStep, 0.34f, 0.58f, 1.12f, 1.6f, steps.cropDirt),
            ("stone", steps.woodStep, 0.1f, 0.24f, 1.58f, 1.8f, steps.wood),
            ("grass", steps.dirtStep, 0.28f, 0.5f, 0.8f, 1.1f, steps.grass),
        };
        foreach (var (ground, clip, minVolume, maxVolume, minPitch, maxPitch, smoke) in grounds)
        {
            steps.onWood = ground == "wood";
            steps.onCropDirt = ground == "dirt";
            steps.onStone = ground == "stone";
            steps.stepSound();
            // played[^1] is the entry that stepSound has just added.
            var (played, volume, pitch) = steps.source.played[^1];
            Assert.Same(clip, played);
            Assert.InRange(volume, minVolume, maxVolume);
            Assert.InRange(pitch, minPitch, maxPitch);
            Assert.Equal(smoke, steps.stepSmoke.startColor);
            Assert.True(steps.stepSmoke.isPlaying);
        }
    }

    [Fact]
    public void grass_bends_away_from_the_player_grows_and_rustles()
    {
        var grass = Engine.Spawn<grassPush>();
        var trigger = grass.gameObject.AddComponent<BoxCollider>();
        var source = grass.gameObject.AddComponent<AudioSource>();
        grass.animator = grass.gameObject.AddComponent<Animator>();
        grass.sounds = new[] { new AudioClip() };
        grass.newSize = new Vector3(2, 1, 1);
        grass.originalSize = new Vector3(1, 1, 1);
        var player = Player();
        grass.player = player.transform;
        // The player stands left of the grass (x = -1), so pushRight is expected. The trigger
        // grows to newSize while the player is inside and goes back to originalSize on exit.
        player.transform.position = new Vector3(-1, 0, 0);
        Engine.Enter(player.GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Assert.True(grass.animator.GetBool("pushRight"));
        Assert.Equal(grass.newSize, trigger.size);
        // The rustle pitch is random and is expected between 0.7 and 1.3.
        Assert.InRange(Assert.Single(source.played).pitch, 0.7f, 1.3f);
        Engine.Exit(player.GetComponent<BoxCollider>(), trigger);
        Assert.Equal(grass.originalSize, trigger.size);

        // From the right side (x = 1), the push flips to pushLeft.
        player.transform.position = new Vector3(1, 0, 0);
        Engine.Enter(player.GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Assert.True(grass.animator.GetBool("pushLeft"));
    }

    [Fact]
    public void leaves_blow_for_a_random_time_then_rest_for_a_random_cooldown()
    {
        var leaves = Engine.Spawn<leafParticles>();
        leaves.leafCD = 1;
        leaves.minCD = 3;
        leaves.maxCD = 4;
        leaves.partsDurationMin = 2;
        leaves.partsDurationMax = 2.5f;
        // With leafCD 1, nothing blows at 0.9 s, but by 1.1 s the particles are running.
        Engine.Run(0.9f, 0.1f);
        Assert.False(leaves.particles.isPlaying);
        Engine.Run(0.2f, 0.1f);
        Assert.True(leaves.particles.isPlaying);
        // A burst lasts partsDuration (2 to 2.5 s), allowing one 0.1 s frame early. leafCD is then
        // reloaded with a random rest between minCD 3 and maxCD 4, and the next burst starts
        // within one frame of that rest.
        Assert.InRange(Until(() => !leaves.particles.isPlaying, 3), 1.8f, 2.5f);
        Assert.InRange(leaves.leafCD, 3, 4);
        float rest = leaves.leafCD;
        Assert.InRange(Until(() => leaves.particles.isPlaying, 5), rest - 0.1f, rest + 0.1f);
    }

    [Fact]
    public void the_saw_plays_its_sound_and_particles_together()
    {
        var saw = Engine.Spawn<sawSound>();
        // One call is expected to start both the audio source and the particles.
        saw.sawerSound();
        Assert.True(saw.source.isPlaying && saw.parts.isPlaying);
    }

    [Fact]
    public void the_fps_counter_reads_60_at_steady_frames_and_holds_while_paused()
    {
        var fps = Engine.Spawn<fpsCounter>();
        // Two seconds of default frames read 60. With timeScale 0 and 30 fps frames, the text is
        // expected to stay at 60.
        Engine.Run(2f);
        Assert.Equal("FPS: 60", fps.fpsText.text);
        Time.timeScale = 0;
        Engine.Run(2f, 1f / 30f);
        Assert.Equal("FPS: 60", fps.fpsText.text);
    }

    [Fact]
    public void the_holder_faces_the_player_and_keepXscale_holds_the_x_scale()
    {
        var flip = Engine.Spawn<flipOnX>();
        // At x = 5 the holder's scale x is -1. At x = 0 it stays -1, and only x = -5 turns it back
        // to 1.
        flip.jugador.position = new Vector3(5, 0, 0);
        Engine.Frame();
        Assert.Equal(-1, flip.otroGameObject.localScale.x);
        flip.jugador.position = new Vector3(0, 0, 0);
        Engine.Frame();
        Assert.Equal(-1, flip.otroGameObject.localScale.x);
        flip.jugador.position = new Vector3(-5, 0, 0);
        Engine.Frame();
        Assert.Equal(1, flip.otroGameObject.localScale.x);

        var keep = Engine.Spawn<keepXscale>();
        // The first frame records x = 2. A later change to x is undone, while y and z keep their
        // new values.
        keep.transform.localScale = new Vector3(2, 1, 1);
        Engine.Frame();
        keep.transform.localScale = new Vector3(5, 3, 3);
        Engine.Frame();
        Assert.Equal(new Vector3(2, 3, 3), keep.transform.localScale);
    }

    [Fact]
    public void the_material_and_the_raw_image_scroll_with_time()
    {
        var scroll = Engine.Spawn<matScroll>();
        scroll.gameObject.AddComponent<MeshRenderer>().material = new Material();
        scroll.ScrollX = 0.5f;
        scroll.ScrollY = 0.25f;
        var bubbles = Engine.Spawn<uvRectDisplace>();
        bubbles.gameObject.AddComponent<RawImage>();
        bubbles.speed = 0.25f;
        // After 2 s, each material offset is expected to equal Time.time times its scroll rate to
        // four places, and uvRect.y to be 2 × 0.25 = 0.5.
        Engine.Run(2f);
        var offset = scroll.GetComponent<Renderer>().material.mainTextureOffset;
        Assert.Equal(Time.time * 0.5f, offset.x, 4);
        Assert.Equal(Time.time * 0.25f, offset.y, 4);
        Assert.Equal(0.5f, bubbles.GetComponent<RawImage>().uvRect.y, 2);
    }
}
