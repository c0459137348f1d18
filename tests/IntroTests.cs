/*
 * Walks the opening scripts through time and button presses: the wake-up scene, the trigger that
 * starts the night, the crow's tutorial lines, typed text and a readable note. Helpers build each
 * scene with its objects hidden and the player's scripts off. HasControl checks the state once
 * control is handed back. Frames are mostly 0.1 s, so a moment is pinned between the last frame
 * before it and the first after, for example 29.9 s and 30.1 s. A saved PlayerPrefs value decides
 * whether the wake-up can be skipped.
 */
using UnityEngine;
using Xunit;

public class IntroTests : EngineTest
{
    /// <summary>
    /// Four inactive crow lines and a default camera target, with the pause, player and
    /// camera-rotation scripts off and the UI hidden.
    /// </summary>
    static wakeUpEvent WakeUp()
    {
        var wake = Engine.Spawn<wakeUpEvent>();
        wake.crowText = Objects(4);
        wake.vCam.m_Follow = new GameObject("defaultFollow").transform;
        wake.pauseGame.enabled = false;
        wake.player.AddComponent<playerController>().enabled = false;
        wake.vcamRotationScript.AddComponent<CameraRotationScript>().enabled = false;
        foreach (var hidden in new[] { wake.uiBars, wake.uiCoins, wake.uiHotBar, wake.moveTuto, wake.skipTutoText, wake.pressFbutton, wake.blackScreenObj })
        {
            hidden.SetActive(false);
        }
        return wake;
    }

    /// <summary>
    /// Control means the UI is shown, the camera is back on its default target with no tilt, and
    /// the player and camera-rotation scripts are on.
    /// </summary>
    static void HasControl(wakeUpEvent wake, Transform defaultFollow)
    {
        Assert.True(wake.uiBars.activeSelf && wake.uiCoins.activeSelf && wake.uiHotBar.activeSelf && wake.moveTuto.activeSelf);
        Assert.Same(defaultFollow, wake.vCam.m_Follow);
        Assert.Equal(0, wake.vCam.transform.eulerAngles.x);
        Assert.True(wake.player.GetComponent<playerController>().enabled);
        Assert.True(wake.vcamRotationScript.GetComponent<CameraRotationScript>().enabled);
    }

    [Fact]
    public void waking_up_walks_through_the_crow_lines_to_player_control()
    {
        var wake = WakeUp();
        var defaultFollow = wake.vCam.m_Follow;
        Engine.Frame();
        Assert.True(wake.blackScreenObj.activeSelf);
        Assert.Equal(1, wake.blackScreen.canvasRenderer.GetAlpha());
        Assert.True(wake.crowText[0].activeSelf);
        Assert.Equal(wake.crowInBed, wake.source.played[0].clip);
        Engine.Run(5.8f);
        Press("Interact");
        Assert.Equal(0, wake.phaseNum);
        Assert.False(wake.crowText[1].activeSelf);
        Engine.Run(0.2f);
        Assert.True(wake.crowText[1].activeSelf);

        Press("Interact");
        Assert.Same(wake.newFollow, wake.vCam.m_Follow);
        Assert.Equal(-15, wake.vCam.transform.eulerAngles.x);
        Assert.Equal(wake.getUp, wake.source.played[1].clip);
        Assert.False(wake.crowText[0].activeSelf || wake.crowText[1].activeSelf);
        Engine.Run(2.9f);
        Assert.Equal(0, wake.blackScreen.crossFadeAlpha);
        Assert.False(wake.crowText[2].activeSelf);
        Engine.Run(0.1f);
        Assert.True(wake.crowText[2].activeSelf);
        Engine.Run(2.7f);
        Assert.True(wake.pressFbutton.activeSelf);

        Press("Interact");
        Assert.True(wake.crowText[3].activeSelf);
        Assert.False(wake.pressFbutton.activeSelf);
        Engine.Run(3.95f);
        Assert.True(wake.pressFbutton.activeSelf);

        // The last press drops the crow, plays its flight and closes the boxes. Control returns
        // between 4.1 and 4.2 s later, with pause enabled again and canSkipTutorial1 saved as 1.
        Press("Interact");
        Assert.True(wake.crowAnim.GetBool("drop"));
        Assert.Equal(wake.crowFly, wake.source.played[2].clip);
        Assert.False(wake.imgBox.activeSelf || wake.textBox.activeSelf);
        Engine.Run(4.1f);
        Assert.False(wake.pauseGame.enabled);
        Engine.Run(0.1f);
        HasControl(wake, defaultFollow);
        Assert.True(wake.pauseGame.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("canSkipTutorial1"));
    }

    [Fact]
    public void a_later_run_can_skip_the_wake_up_with_start()
    {
        // A saved canSkipTutorial1 shows the skip text on the first frame, and Start hands over
        // control at once.
        PlayerPrefs.SetInt("canSkipTutorial1", 1);
        var wake = WakeUp();
        var defaultFollow = wake.vCam.m_Follow;
        Engine.Frame();
        Assert.True(wake.skipTutoText.activeSelf);

        Press("Start");
        HasControl(wake, defaultFollow);
        // The crow lines are expected to compare equal to null after the skip.
        Assert.True(wake.crowText[1] == null);
        // Pause stays off briefly and is back within 0.8 s. canSkip is expected to be false within
        // 6 s more.
        Assert.False(wake.pauseGame.enabled);
        Engine.Run(0.8f);
        Assert.True(wake.pauseGame.enabled);
        Engine.Run(6f);
        Assert.False(wake.canSkip);
    }

    /// <summary>
    /// Builds the night start. The object is its own trigger. The tutorial, the monster with its
    /// NavMeshAgent, the candle event and the ambient sound start disabled or hidden, and a new sun
    /// light gets night intensity 0.2.
    /// </summary>
    static startGameEvent StartOfNight(out tutorialEvent tutorial, out enemyController monster)
    {
        var start = Engine.Spawn<startGameEvent>();
        start.startTrigger = start.gameObject;
        start.gameObject.AddComponent<BoxCollider>();
        tutorial = Tutorial();
        tutorial.enabled = false;
        start.tutorialEvent = tutorial.gameObject;
        monster = Engine.Spawn<enemyController>();
        monster.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        monster.gameObject.SetActive(false);
        start.monster = monster.gameObject;
        var candles = Engine.Spawn<candleMonster>();
        candles.gameObject.AddComponent<AudioSource>();
        candles.timer = 100;
        candles.enabled = false;
        start.candleEvent = candles.gameObject;
        start.lightCycle.sceneLight = new GameObject("sun").AddComponent<Light>();
        start.lightCycle.nightIntensity = 0.2f;
        start.wendigo.SetActive(false);
        start.randomSound1.SetActive(false);
        return start;
    }

    [Fact]
    public void entering_the_start_trigger_begins_the_night_and_its_timeline()
    {
        var start = StartOfNight(out var tutorial, out var monster);
        Engine.Frame();
        Engine.Enter(Player().GetComponent<BoxCollider>(), start.GetComponent<BoxCollider>());
        Engine.Frame();
        Assert.False(start.GetComponent<BoxCollider>().enabled);
        Assert.True(start.playerController.timeIsRunning);
        Assert.True(start.lightCycle.isNight);
        Assert.Equal(0.2f, start.lightCycle.sceneLight.intensity);
        Assert.True(tutorial.enabled);
        Assert.True(start.candleEvent.GetComponent<candleMonster>().enabled);
        Assert.True(start.randomSound1.activeSelf);

        // Counting from entry, the tension sound comes between 149.9 and 150.1 s, and the monster
        // appears about 9 s after that.
        Engine.Run(149.9f, 0.1f);
        Assert.Empty(start.tensionSound.played);
        Engine.Run(0.2f, 0.1f);
        Assert.Single(start.tensionSound.played);
        Engine.Run(8.8f, 0.1f);
        Assert.False(monster.gameObject.activeSelf);
        Engine.Run(0.2f, 0.1f);
        Assert.True(monster.gameObject.activeSelf);
        // The monster heads home 17.8 to 26.2 s after it appears, both waypoints get leave, and
        // the leaving sound follows 3.8 to 6.2 s later.
        Assert.InRange(Until(() => monster.goHome, 27), 17.8f, 26.2f);
        Assert.True(start.waypoint1.GetBool("leave") && start.waypoint2.GetBool("leave"));
        Assert.InRange(Until(() => start.monsterLeave.played.Count == 1, 7), 3.8f, 6.2f);

        // Runs up to an absolute Time.time of 713.8 s, however long the earlier steps took. The
        // wendigo appears before 714.1 s.
        Engine.Run(713.8f - Time.time, 0.1f);
        Assert.False(start.wendigo.activeSelf);
        Engine.Run(0.3f, 0.1f);
        Assert.True(start.wendigo.activeSelf);
    }

    /// <summary>
    /// Five inactive lines, a sphere trigger, an audio source and a default camera target, with the
    /// image box and the stick hidden.
    /// </summary>
    static tutorialEvent Tutorial()
    {
        var tutorial = Engine.Spawn<tutorialEvent>();
        tutorial.tutoText = Objects(5);
        tutorial.gameObject.AddComponent<SphereCollider>();
        tutorial.gameObject.AddComponent<AudioSource>();
        tutorial.vCam.m_Follow = new GameObject("defaultFollow").transform;
        tutorial.imgBox.SetActive(false);
        tutorial.getableStick.SetActive(false);
        return tutorial;
    }

    [Fact]
    public void the_crow_speaks_line_0_on_entry_then_lines_1_to_3_on_their_timers()
    {
        var tutorial = Tutorial();
        var defaultFollow = tutorial.vCam.m_Follow;
        Engine.Frame();
        Engine.Enter(Player().GetComponent<BoxCollider>(), tutorial.GetComponent<SphereCollider>());
        Engine.Frame();
        Assert.True(tutorial.imgBox.activeSelf && tutorial.tutoText[0].activeSelf);
        Assert.True(tutorial.crowAnim.GetBool("speaking"));
        Assert.Same(tutorial.newFollow, tutorial.vCam.m_Follow);
        Assert.False(tutorial.GetComponent<SphereCollider>().enabled);
        // The camera goes back after 2.6 s, speaking stops by 6.2 s, and the box closes by 10.1 s.
        Engine.Run(2.6f, 0.1f);
        Assert.Same(defaultFollow, tutorial.vCam.m_Follow);
        Engine.Run(3.6f, 0.1f);
        Assert.False(tutorial.crowAnim.GetBool("speaking"));
        Engine.Run(3.9f, 0.1f);
        Assert.False(tutorial.imgBox.activeSelf || tutorial.tutoText[0].activeSelf);

        var shownFor = new[] { 5.5f, 5.9f, 3.7f };
        for (int line = 1; line <= 3; line++)
        {
            Until(() => tutorial.tutoText[line].activeSelf, 21);
            Assert.True(tutorial.imgBox.activeSelf && tutorial.crowAnim.GetBool("speaking"));
            Engine.Run(shownFor[line - 1] - 0.2f, 0.1f);
            Assert.True(tutorial.crowAnim.GetBool("speaking"));
            Engine.Run(0.3f, 0.1f);
            Assert.False(tutorial.crowAnim.GetBool("speaking"));
            Assert.InRange(Until(() => !tutorial.tutoText[line].activeSelf, 11), 9.5f - shownFor[line - 1], 10.2f - shownFor[line - 1]);
        }
    }

    [Fact]
    public void without_entry_line_0_comes_at_30_s_and_at_160_s_the_crow_leaves_the_stick()
    {
        var tutorial = Tutorial();
        var defaultFollow = tutorial.vCam.m_Follow;
        Engine.Run(29.9f, 0.1f);
        Assert.False(tutorial.tutoText[0].activeSelf);
        Engine.Run(0.2f, 0.1f);
        Assert.True(tutorial.tutoText[0].activeSelf);
        Assert.Same(defaultFollow, tutorial.vCam.m_Follow);
        Assert.False(tutorial.GetComponent<SphereCollider>().enabled);

        Engine.Run(152.1f - Time.time, 0.1f);
        Assert.True(tutorial.tutoText[4].activeSelf);
        Engine.Run(8f, 0.1f);
        Assert.Same(tutorial.newParent.transform, tutorial.crowObj.transform.parent);
        Assert.True(tutorial.stickAnim.GetBool("destroy") && tutorial.crowAnim.GetBool("destroy"));
        Assert.Single(tutorial.GetComponent<AudioSource>().played);
        Assert.False(tutorial.getableStick.activeSelf);
        Engine.Run(1.6f, 0.1f);
        Assert.True(tutorial.getableStick.activeSelf);
        Assert.False(tutorial.crowCol.activeSelf);
    }

    [Fact]
    public void text_is_typed_one_character_at_a_time_with_tags_whole_and_long_stops()
    {
        var go = new GameObject("line");
        var text = go.AddComponent<TMPro.TextMeshProUGUI>();
        text.text = "Hi <sprite=4>!a<b";
        go.AddComponent<textDisplay>().textMeshPro = text;
        // One 0.05 s frame shows the first character.
        Engine.Frame(0.05f);
        Assert.Equal("H", text.text);
        // Each pair gives the seconds run in 0.05 s frames and the text expected afterwards. The
        // sprite tag appears whole in one step, the text holds for 1.1 s after the "!", and a "<"
        // with no closing ">" is typed like any other character.
        var expected = new[] { (0.15f, "Hi"), (0.1f, "Hi "), (0.1f, "Hi <sprite=4>!"), (1.1f, "Hi <sprite=4>!"), (0.1f, "Hi <sprite=4>!a"), (0.1f, "Hi <sprite=4>!a<"), (0.1f, "Hi <sprite=4>!a<b") };
        foreach (var (seconds, shown) in expected)
        {
            Engine.Run(seconds, 0.05f);
            Assert.Equal(shown, text.text);
        }
    }

    [Fact]
    public void a_note_is_taken_read_and_put_away_once_only_from_inside_its_trigger()
    {
        var note = Engine.Spawn<takeNote>();
        var trigger = note.gameObject.AddComponent<BoxCollider>();
        note.noteUI.SetActive(false);
        note.fButton.SetActive(false);
        // Interact outside the trigger plays nothing.
        Engine.Frame();
        Press("Interact");
        Assert.Empty(note.source.played);

        Engine.Enter(Player().GetComponent<BoxCollider>(), trigger);
        Engine.Frame();
        Assert.True(note.outline.activeSelf);
        // Taking the note disables the trigger, plays the take clip, hides the world note and
        // shows the note UI. The F prompt follows within 2.6 s.
        Press("Interact");
        Assert.False(trigger.enabled);
        Assert.Equal(note.take, Assert.Single(note.source.played).clip);
        Assert.False(note.note.activeSelf);
        Assert.True(note.noteUI.activeSelf);
        Engine.Run(2.6f);
        Assert.True(note.fButton.activeSelf);

        // Putting the note away plays the hide clip, hides the prompt and starts noteUIExit. A
        // further press plays nothing, and the object compares equal to null within 3 s.
        Press("Interact");
        Assert.Equal(note.hide, note.source.played[1].clip);
        Assert.False(note.fButton.activeSelf);
        Assert.Equal("noteUIExit", note.noteAnim.state);
        Press("Interact");
        Assert.Equal(2, note.source.played.Count);
        Engine.Run(3f);
        Assert.True(note == null);
    }
}
