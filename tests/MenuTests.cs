/*
 * Drives the main menu, pause, control-scheme, volume, save-wipe, hover-sound and game-over
 * components through simulated clicks, key presses and time, then checks the scene loads, saved
 * PlayerPrefs, recorded sounds, animator states and focused UI element that result. Helpers spawn
 * each component the same way every time, and Menu hides the black screen so the fade starts from
 * nothing. Timed checks bracket each delay with one run just short of it and one just past it.
 * Scene facts register a build list first, so build indices 0 and 1 exist to load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Menu spawns the main menu with its black fade screen switched off, so the play fact can show
    /// the fade starting from an inactive, transparent screen.
    /// </summary>
    static mainMenu Menu()
    {
        Events();
        var menu = Engine.Spawn<mainMenu>();
        menu.blackScreenObj.SetActive(false);
        return menu;
    }

    [Fact]
    public void play_fades_out_and_loads_the_next_scene_once_two_seconds_later()
    {
        SceneManager.SetBuildList("menu", "farm");
        int loads = 0;
        // Loads are counted rather than flagged, so a second load during the later 3-second run
        // would be caught.
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        var menu = Menu();
        var play = new GameObject("play").AddComponent<Button>();
        play.onClick.AddListener(menu.PlayGame);
        Engine.Frame();
        Assert.Equal(0, menu.blackScreen.canvasRenderer.GetAlpha());

        play.onClick.Invoke();
        // Assert.Single also proves the click sound plays exactly once, recorded as the clip with
        // 0.7 and 1.
        Assert.Equal((menu.playSFX, 0.7f, 1f), Assert.Single(menu.playGame.played));
        Assert.Equal("mainMenuEnterGame", menu.mainMenuPanel.state);
        Assert.True(menu.blackScreenObj.activeSelf);
        Assert.Equal(1, menu.blackScreen.crossFadeAlpha);
        // A quarter second in, the listener volume has already dropped to 0.8, so the fade lowers
        // audio as well as the picture.
        Engine.Run(0.25f);
        Assert.Equal(0.8f, AudioListener.volume, 3);

        // This brings the total to 1.95 seconds, just short of the load; the next 0.1 seconds
        // crosses 2.0 and must load build index 1 exactly once.
        Engine.Run(1.7f);
        Assert.Equal(0, loads);
        Engine.Run(0.1f);
        Assert.Equal(1, loads);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(3f);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void options_open_and_close_with_focus_quit_asks_to_quit_and_the_menu_enters()
    {
        var menu = Menu();
        menu.menuEnters = true;
        Cursor.visible = false;
        Engine.Frame();
        Assert.True(Cursor.visible);
        Assert.True(menu.mainMenuPanel.GetBool("enters"));

        menu.OptionsMenu();
        Assert.True(menu.optionsPanel.GetBool("openMenu"));
        // Opening options moves focus to its first button and closing returns it to the menu's
        // first button, keeping gamepad navigation working.
        Assert.Same(menu.optionsFirstButton, Selected);
        menu.OptionsBack();
        Assert.False(menu.optionsPanel.GetBool("openMenu"));
        Assert.Same(menu.menuFirstButton, Selected);

        menu.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void start_pauses_resume_unpauses_and_the_shop_holding_start_blocks_the_pause()
    {
        SceneManager.SetBuildList("menu", "farm");
        SceneManager.LoadScene("farm");
        var menu = Menu();
        var pause = menu.pauseGame;
        // The pause script reads this player's pauseDelay flag, so the player must be wired before
        // the first frame.
        pause.playerController = Player().AddComponent<playerController>();
        pause.pausePanel = new GameObject("pausePanel");
        pause.pausePanel.SetActive(false);
        Engine.Frame();

        Press("Start");
        Assert.True(pause.isPaused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.pausePanel.activeSelf);
        menu.Resume();
        Assert.False(pause.isPaused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.pausePanel.activeSelf);

        // pauseDelay is the flag the shop raises while open; with it set, Start must not pause.
        pause.playerController.pauseDelay = true;
        Press("Start");
        Assert.False(pause.isPaused);

        // Time is frozen by hand to show MainMenu puts timeScale back to 1 as it loads scene 0.
        Time.timeScale = 0;
        menu.MainMenu();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void retry_plays_the_click_and_reloads_the_active_scene()
    {
        SceneManager.SetBuildList("menu", "farm");
        SceneManager.LoadScene("farm");
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        var menu = Menu();
        var audio = menu.retryButtonAudio;
        menu.pauseGame.playerController = Player().AddComponent<playerController>();
        menu.pauseGame.pausePanel = new GameObject("pausePanel");
        Engine.Frame();
        // Pausing first leaves timeScale at 0, which RetryGame must reset while it reloads the
        // active scene.
        Press("Start");
        Assert.Equal(0, Time.timeScale);
        menu.RetryGame();
        Assert.Equal((menu.clickSFX, 0.6f, 1f), Assert.Single(audio.played));
        Assert.Equal("farm", loaded);
        Assert.Equal(1, Time.timeScale);
    }

    static MainMenuSelectScheme SchemePanel()
    {
        Events();
        return Engine.Spawn<MainMenuSelectScheme>();
    }

    [Fact]
    public void first_launch_scheme_choice_is_saved_and_the_panel_stays_hidden_next_launch()
    {
        SceneManager.SetBuildList("menu");
        var panel = SchemePanel();
        Engine.Frame();
        Assert.True(panel.gameObject.activeSelf);

        panel.buttonOpcion2.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedOption"));
        Assert.Equal(1, panel.dropdown.value);
        Assert.False(panel.gameObject.activeSelf);
        // Reading FirstTime with a default of 1 proves a 0 was actually written.
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTime", 1));
        Assert.Single(panel.click.played);

        // The handler replaces the local panel with the one spawned after the reload, so the last
        // check inspects a fresh panel reading the saved FirstTime.
        SceneManager.sceneLoaded += (scene, mode) => panel = SchemePanel();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void scheme_panel_restores_the_saved_option_and_focuses_controls_after_half_a_second()
    {
        PlayerPrefs.SetInt("SelectedOption", 2);
        var panel = SchemePanel();
        Engine.Frame();
        Assert.Equal(2, panel.dropdown.value);
        Assert.Same(panel.mainMenuFirstButton, Selected);
        // Focus starts on the main menu button and moves to the controls button only after half a
        // second.
        Engine.Run(0.5f);
        Assert.Same(panel.controlsFirstButton, Selected);
    }

    [Fact]
    public void choosing_the_gamepad_scheme_rewrites_every_prompt_and_saves_it()
    {
        var controls = Engine.Spawn<dropdownControls>();
        Engine.Frame();
        controls.dropdown.value = 1;
        var texts = new[] { controls.textoOpcion0, controls.textoOpcion1, controls.textoOpcion2, controls.textoOpcion3, controls.textoOpcion4, controls.textoOpcion5, controls.textoOpcion6, controls.textoOpcion7, controls.textoOpcion8, controls.textoOpcion9, controls.textoOpcion10 };
        Assert.Equal("SKIP [START]", texts[0].text);
        for (int i = 1; i < texts.Length; i++)
        {
            // Once option 1 is chosen, every action prompt must carry one of the sprite tags 8 to
            // 12, while index 0 keeps its skip text.
            Assert.Matches("<sprite=(8|9|10|11|12)>", texts[i].text);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedOption"));

        // Value 7 is still saved, but the skip prompt keeps the text option 1 gave it.
        controls.dropdown.value = 7;
        Assert.Equal(7, PlayerPrefs.GetInt("SelectedOption"));
        Assert.Equal("SKIP [START]", texts[0].text);
    }

    [Fact]
    public void a_saved_scheme_is_applied_on_start()
    {
        PlayerPrefs.SetInt("SelectedOption", 2);
        var controls = Engine.Spawn<dropdownControls>();
        Engine.Frame();
        Assert.Equal("GET UP <sprite=13>", controls.textoOpcion1.text);
    }

    [Fact]
    public void volume_slider_applies_the_saved_level_and_saves_a_new_one()
    {
        PlayerPrefs.SetFloat("volumeAudio", 0.5f);
        var volume = Engine.Spawn<volumeManager>();
        volume.slider.onValueChanged.AddListener(volume.ChangeSlider);
        Engine.Frame();
        Assert.Equal(0.5f, AudioListener.volume);

        // A new slider value goes to volumeAudio and the listener at once; the default of 1 in the
        // read proves the key was written.
        volume.slider.value = 0.3f;
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("volumeAudio", 1));
        Assert.Equal(0.3f, AudioListener.volume);

        // With no saved key the new manager falls back to full volume 1.
        PlayerPrefs.DeleteAll();
        Engine.Spawn<volumeManager>();
        Engine.Frame();
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void holding_backspace_eight_seconds_wipes_saves_and_letting_go_restarts_the_count()
    {
        var delete = Engine.Spawn<deleteSaveData>();
        PlayerPrefs.SetInt("canSkipTutorial1", 1);
        Engine.Frame();
        Input.SetKey(KeyCode.Backspace, true);
        // Five seconds held, then a release, then five more held must not wipe, so the release
        // restarted the count instead of pausing it.
        Engine.Run(5f);
        Input.SetKey(KeyCode.Backspace, false);
        Engine.Frame();
        Input.SetKey(KeyCode.Backspace, true);
        Engine.Run(5f);
        Assert.True(PlayerPrefs.HasKey("canSkipTutorial1"));

        // 5 + 3.1 = 8.1 seconds of unbroken hold passes eight seconds, deleting the keys and
        // playing the sound once.
        Engine.Run(3.1f);
        Assert.False(PlayerPrefs.HasKey("canSkipTutorial1"));
        Assert.Single(delete.deletedSound.played);
    }

    [Fact]
    public void hovering_a_button_plays_its_hover_clip()
    {
        var button = Engine.Spawn<buttonsOver>();
        var source = button.gameObject.AddComponent<AudioSource>();
        Engine.Frame();
        button.SoundHover();
        Assert.Equal((button.mouseOverSFX, 0.7f, 1f), Assert.Single(source.played));
    }

    [Fact]
    public void game_over_buttons_wake_after_their_delay_and_select_retry()
    {
        Events();
        var over = Engine.Spawn<gameOverActiveButtons>();
        // With time 2 both buttons stay disabled through the first frame and wake after 2.1
        // seconds, moving focus to retry.
        over.time = 2;
        Engine.Frame();
        Assert.False(over.retry.interactable);
        Assert.False(over.menu.interactable);
        Engine.Run(2.1f);
        Assert.True(over.retry.interactable && over.menu.interactable);
        Assert.Same(over.retryButton, Selected);
    }
}
