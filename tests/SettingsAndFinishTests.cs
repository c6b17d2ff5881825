/*
 * Tests for the settings canvas opened from the home screen and for the finish screen shown when a
 * level ends. OpenSettings sets the version, starts the game and opens the menu. StartLoader,
 * LevelResults and Finish bring up the finish screen the way the game does: the level's results
 * are saved in es2data and PlayerPrefs first, then the level is left through Fading and the EMPTY
 * scene. The fields menu, home and finish are set by these helpers and read by the tests that call
 * them.
 */
using System.Linq;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using Prime31;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The settings screen of the home scene (SettingsMenu) and the finish screen (FinishScreen) with its
// sharing through DesiPlayerPrefs.
public class SettingsAndFinishTests
{
    SettingsMenu menu;
    HomeScreenFuel home;

    public SettingsAndFinishTests()
    {
        Host.Reset();
    }

    // The home screen's Settings button opens the settings canvas of the home scene.
    void OpenSettings()
    {
        // The version is set before the start; the menu shows it with a leading v.
        Host.Version("1.4.2");
        Scenes.Start();
        home = DesiPlayerPrefs.Instance.HomeScreenFuel;
        menu = home.SettingsMenu.GetComponent<SettingsMenu>();
        home.Settings();
        // A frame after Settings() the menu canvas is active and its raycaster is on.
        Host.Step();
    }

    [Fact]
    public void Each_settings_panel_slides_in_and_back_by_its_button_or_Escape()
    {
        OpenSettings();
        Assert.True(menu.gameObject.activeSelf && menu.GetComponent<GraphicRaycaster>().enabled);
        Assert.Equal("v1.4.2", menu.VersionNumber.text);
        // Each entry pairs a panel's open call, its Animation and its own back call, so the loop
        // checks all five panels the same way.
        var panels = new (System.Action open, Animation anim, System.Action back)[]
        {
            (menu.languageClick, menu.CANVASFLAGANIM, menu.BacktoMainCanvas),
            (menu.gameProgressClick, menu.CANVASGAMEPROGRESSANIM, menu.BacktoMainCanvas2),
            (menu.connectClick, menu.CANVASCONNECTANIM, menu.BacktoMainCanvas3),
            (menu.soundsClick, menu.CANVASSOUNDSANIM, menu.BacktoMainCanvas4),
            (menu.controlsClick, menu.CANVASCONTROLSANIM, menu.BacktoMainCanvas5),
        };
        var main = menu.CANVASMAINANIM.Played;
        foreach (var panel in panels)
        {
            Assert.False(panel.anim.gameObject.activeSelf);
            // Opening turns the panel on and slides the main canvas and the panel left together.
            panel.open();
            Assert.True(panel.anim.gameObject.activeSelf);
            Assert.Equal(new[] { "canvasMainSarkoLeft", "sarkoLeft" }, new[] { main.Last(), panel.anim.Played.Last() });
            // Escape undoes the open with the matching right slides on both.
            Host.Press(KeyCode.Escape);
            Assert.Equal(new[] { "canvasMainSarkoRight", "sarkoRight" }, new[] { main.Last(), panel.anim.Played.Last() });
            panel.open();
            // Opened again and closed with its own back button, the panel's history must hold
            // exactly two left and right pairs.
            panel.back();
            Assert.Equal(new[] { "sarkoLeft", "sarkoRight", "sarkoLeft", "sarkoRight" }, panel.anim.Played);
        }
        // On the main canvas Escape slides nothing.
        int played = main.Count;
        // With no panel open, Escape plays nothing on the main canvas.
        Host.Press(KeyCode.Escape);
        Assert.Equal(played, main.Count);

        // About: the leaves, a frame later the credits with the language's logo; back (here Escape)
        // hides them after 1.8 s.
        menu.AboutClick();
        // About swaps the flags, turning aboutBool on and settingsBool off; going back swaps them
        // again.
        Assert.True(home.aboutBool && !home.settingsBool);
        // The credits need one frame after the click; the logo sprite follows the current
        // language, English in a fresh start.
        Host.Step();
        Assert.True(menu.Leaves6.activeSelf && menu.CanvasCredits.activeSelf);
        Assert.Equal("English", menu.AOBLogo.sprite.name);
        Host.Press(KeyCode.Escape);
        Assert.True(home.settingsBool && !home.aboutBool);
        // The two runs bracket the hide: the credits are still shown at 1.7 s and gone at 1.9 s.
        Host.Run(1.7f);
        Assert.True(menu.CanvasCredits.activeSelf);
        Host.Run(0.2f);
        Assert.False(menu.Leaves6.activeSelf || menu.CanvasCredits.activeSelf);

        // The link is opened, and an analytics event is logged under SocialSettingsMenu.
        menu.SocialOpener("https://social.example/game");
        Assert.Equal(new[] { "https://social.example/game" }, Application.OpenedURLs);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "SocialSettingsMenu");
    }

    [Fact]
    public void Music_sfx_and_vibration_switch_off_and_on_their_sounds_and_saved_tags()
    {
        OpenSettings();
        var prefs = DesiPlayerPrefs.Instance;
        // The music plays on the home screen's own AudioSource, the river on the pet's river
        // object.
        AudioSource music = home.GetComponent<AudioSource>(), river = home.HomeScreenEvlelorTouch.RiverGO.GetComponent<AudioSource>();
        // Each click flips its setting; from a fresh start the first clicks turn all three off.
        menu.MUSICClick(); menu.SFXClick(); menu.VIBRClick();
        Assert.False(music.enabled || home.JungleAmbience.enabled || river.enabled);
        // Off is stored as the tag being present, both in the loaded es2data and in the profile
        // file.
        Assert.True(new[] { "MUSIC", "SFX", "VIBR" }.All(t => prefs.es2data.TagExists(t) && ES2.Exists("P1.aob?tag=" + t)));
        menu.soundsClick();
        // The sounds panel draws each dot from DOTS: index 1 means off, index 0 means on.
        Assert.True(new[] { menu.DOTMUSIC, menu.DOTSFX, menu.DOTVIBR }.All(d => d.GetComponent<Image>().sprite == menu.DOTS[1]));

        // The clips are cleared so that switching back on must assign them again, which the
        // clip-name checks below show.
        music.clip = null; home.JungleAmbience.clip = null;
        menu.MUSICClick(); menu.SFXClick(); menu.VIBRClick();
        Assert.True(music.enabled && home.JungleAmbience.enabled && river.enabled);
        Assert.Equal("L1Theme", music.clip.name);
        Assert.Equal("JungleAmbience", home.JungleAmbience.clip.name);
        Assert.True(new[] { menu.DOTMUSIC, menu.DOTSFX, menu.DOTVIBR }.All(d => d.GetComponent<Image>().sprite == menu.DOTS[0]));
        // Switched back on, the next start finds them on too.
        Assert.False(new[] { "MUSIC", "SFX", "VIBR" }.Any(t => prefs.es2data.TagExists(t) || ES2.Exists("P1.aob?tag=" + t)));
    }

    [Fact]
    public void Gesture_joystick_and_physical_controls_save_their_scheme_and_slide_the_dot()
    {
        OpenSettings();
        Transform dot = menu.DOTCONTROL.transform;
        // A fresh profile has no saved scheme yet: gesture (1) is taken.
        Assert.True(dot.localPosition == new Vector3(-1188.6f, -105.8f, 0));
        // The order is joystick, physical, gesture, so each slide starts at the previous target
        // and the last one moves back up from -210.8 to -105.8.
        foreach (var (click, scheme, y) in new (System.Action, int, float)[] { (menu.JoystickClick, 2, -158.8f), (menu.PhysicalClick, 3, -210.8f), (menu.GestureClick, 1, -105.8f) })
        {
            click();
            // The scheme reaches the profile file on the click itself, before any frame runs.
            Assert.Equal(scheme, ES2.Load<int>("P1.aob?tag=CONTROLS"));
            Host.Step();
            // One frame into any of the three slides, the dot lies strictly between the top and
            // bottom targets, which shows that it moves rather than jumps.
            Assert.True(dot.localPosition.y < -105.8f && dot.localPosition.y > -210.8f);
            // The slide comes within a float step or two of its target (at these coordinates
            // SmoothDamp does not land on it exactly).
            Host.Run(1f);
            // Precision 2 compares the values to two decimal places.
            Assert.Equal(y, dot.localPosition.y, 2);
        }
    }

    /// <summary>
    /// Set by Finish to the FinishScreen found after loading.
    /// </summary>
    FinishScreen finish;

    /// <summary>
    /// Looks up a localized string, so the expected texts follow whichever language is in use.
    /// </summary>
    static string L(string key) => LanguageManager.Instance.LMan.getString(key);

    // The start scene's objects; the home scene is left blank.
    static void StartLoader()
    {
        Scenes.Register();
        // SeasonSelect is registered as an empty scene, so leaving for home lands in a scene with
        // no objects.
        Host.RegisterScene("SeasonSelect", () => { });
        Host.Build(Scenes.StartLoader);
    }

    // A level ends as MiniCountDown leaves one: Fading records it and the finish screen loads
    // through EMPTY.
    void Finish(string level)
    {
        // The level's scene is empty; it only needs to be current when the fade begins.
        Host.RegisterScene(level, () => { });
        Host.LoadScene(level);
        // The fade starts while the level is current and before SceneName points at the finish
        // screen, so it records the level to return to.
        Fading.Instance.BeginFadeToFinishScreen();
        // SceneName names the scene that EMPTY goes on to; one step later the finish screen's
        // object can be found.
        Fading.Instance.SceneName = "FinishScreen";
        Host.LoadScene("EMPTY");
        Host.Step();
        finish = Object.FindObjectOfType<FinishScreen>();
    }

    // Level 2's saved results: 12 stars, 30 gems, 2 deaths, 7 kills, 3725 s, silver medal; 30 skill
    // points and 15 coins gained, a high score.
    static void LevelResults()
    {
        var data = DesiPlayerPrefs.Instance.es2data;
        // Each tag gets the level's prefix, as in L2StarsCaught; 3725 s is 1 h 2 min 5 s.
        foreach (var (tag, value) in new[] { ("StarsCaught", 12), ("GemCollect", 30), ("Fatalities", 2), ("MonsterKills", 7), ("TimTCmp", 3725), ("MEDAL", 2), ("Finished", 1), ("cpname", 3) }) data.Add("L2" + tag, value);
        // These three values are kept in PlayerPrefs, not in es2data.
        PlayerPrefs.SetInt("SKATEND", 30);
        PlayerPrefs.SetInt("EvlelorCoinsGained", 15);
        PlayerPrefs.SetInt("HIGHSCORE", 1);
    }

    [Fact]
    public void The_finish_screen_counts_up_a_levels_results_one_row_after_another_then_shows_the_medal_and_ribbon()
    {
        StartLoader();
        LevelResults();
        Finish("L2");
        var ticks = finish.GetComponent<AudioSource>().OneShots;
        // The chapter name and the font are set at once, before any counting.
        Assert.Equal(L("CHAP3"), finish.ChapterName.text);
        Assert.Same(LanguageManager.Instance.FontInUse, finish.Time.font);
        Host.Run(0.1f);
        // A tenth of a second in, the star row is mid-count: the number before the slash is
        // between 1 and 11, while the gems row still reads 0.
        Assert.InRange(DesiPlayerPrefs.Instance.IntParseFast(finish.MagicStar.text.Split(' ').Last().Split('/')[0]), 1, 11);
        Assert.Equal(L("GEMS") + ": 0", finish.Gems.text);
        Host.Run(10f);
        // After 10 s every row holds its final value; the time row reads 3725 s as 1 hour 2 min 5
        // sec.
        Assert.Equal(new[] { L("MAGICSTAR") + ": 12/0", L("GEMS") + ": 30", L("FATALITY") + ": 2", L("MONSTER") + ": 7", L("TIME") + ": 1 hour 2 min 5 sec", L("SKPOINTS") + ": +30", L("BAKICOINS") + ": +15" },
            new[] { finish.MagicStar, finish.Gems, finish.Fatality, finish.Monster, finish.Time, finish.SkillPoints, finish.EvlelorCoins }.Select(t => t.text));
        // MEDAL 2 plays the 2STAR animation and the high-score flag shows the ribbon; HIGHSCORE
        // and SKATEND are deleted once they have been used.
        Assert.Equal(new[] { "2STAR" }, finish.StarSystem.Played);
        Assert.True(finish.Ribbon.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("HIGHSCORE") || PlayerPrefs.HasKey("SKATEND"));
        // Each counting step plays the screen's own clip as a tick, more than 50 over all the
        // rows.
        Assert.True(ticks.Count > 50 && ticks.All(c => c == finish.GetComponent<AudioSource>().clip));
        // The level time goes to Analytics as minutes and seconds: 3725 s is 62:5.
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "L2Time" && (string)e.ParameterValue == "62:5");
    }

    [Fact]
    public void A_mini_level_shows_its_fruits_and_no_ticks_or_star_sounds_with_sfx_off()
    {
        StartLoader();
        // A mini level's results come from PlayerPrefs fruit counts rather than from es2data.
        foreach (var (key, value) in new[] { ("ORANGE", 200), ("APPLE", 300), ("WATERMELON", 80), ("GAIAMELON", 20), ("PERSIMMON", 100), ("BLACKBERRY", 50), ("TOTALFRUITS", 750), ("EvlelorCoinsGained", 8) }) PlayerPrefs.SetInt(key, value);
        DesiPlayerPrefs.Instance.es2data.Add("MINIL3MEDAL", 3);
        // SFX is stored with the value 0, yet its presence alone turns sound effects off, as in
        // the settings tests.
        DesiPlayerPrefs.Instance.es2data.Add("SFX", 0);
        Finish("MINIL3");
        Assert.Equal(new[] { L("L3"), L("QUESTDETAILS") }, new[] { finish.ChapterName.text, finish.ADVCOMPLETED.text });
        // With SFX off, none of the three star sources gets a clip.
        Assert.True(finish.Star1.clip == null && finish.Star2.clip == null && finish.Star3.clip == null);
        Host.Run(10f);
        // Rows are combined: 200 oranges and 300 apples give 500; watermelon 80 and gaiamelon 20
        // give 100 melons. With no SKATEND, skill points stay at 0.
        Assert.Equal(new[] { L("ORANGE") + "+" + L("APPLE") + ": 500/0", L("MELONS") + ": 100", L("PERSIMMON") + ": 100", L("BLACKBERRY") + ": 50", L("TOTAL") + ": 750", L("SKPOINTS") + ": 0", L("BAKICOINS") + ": +8" },
            new[] { finish.MagicStar, finish.Gems, finish.Fatality, finish.Monster, finish.Time, finish.SkillPoints, finish.EvlelorCoins }.Select(t => t.text));
        Assert.Equal(new[] { "3STAR" }, finish.StarSystem.Played);
        // No HIGHSCORE key means no ribbon; the fruit keys are deleted after use.
        Assert.False(finish.Ribbon.gameObject.activeSelf);
        Assert.Empty(finish.GetComponent<AudioSource>().OneShots);
        Assert.False(new[] { "ORANGE", "APPLE", "WATERMELON", "GAIAMELON", "PERSIMMON", "BLACKBERRY", "TOTALFRUITS" }.Any(PlayerPrefs.HasKey));
    }

    [Fact]
    public void Home_and_replay_go_through_the_fade_and_replay_starts_the_level_afresh()
    {
        StartLoader();
        LevelResults();
        Finish("L2");
        finish.transform.Find("Canvas/Home").GetComponent<Button>().Click();
        // Home shows the home loading art, plays LoadingEvlelor and shows one interstitial ad; 0.7
        // s later SeasonSelect is active.
        Assert.True(Fading.Instance.HomeRenderer.gameObject.activeSelf);
        Assert.Equal("LoadingEvlelor", Fading.Instance.Anim.Played.Last());
        Assert.Single(InterstitialAd.Shown);
        Host.Run(0.7f);
        Assert.Equal("SeasonSelect", SceneManager.GetActiveScene().name);

        // Replaying (premium: no interstitial) clears level 2's progress, then loads it through
        // EMPTY, so its objects' Awake reads the level's name from Fading.
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("PREMIUM", 1);
        // Running Finish again loads a fresh finish screen and stores it in the field.
        Finish("L2");
        string seenInAwake = null;
        // L2 is registered again so that building its objects captures Fading.SceneName at that
        // moment.
        Host.RegisterScene("L2", () => seenInAwake = Fading.Instance.SceneName);
        finish.transform.Find("Canvas/Replay").GetComponent<Button>().Click();
        Assert.True(Fading.Instance.AdventureRenderer.gameObject.activeSelf);
        Host.Run(0.65f);
        // At 0.65 s the progress tags are already gone while the scene has not changed yet; by
        // 0.85 s L2 is active.
        Assert.False(DesiPlayerPrefs.Instance.es2data.TagExists("L2cpname") || DesiPlayerPrefs.Instance.es2data.TagExists("L2Finished"));
        Host.Run(0.2f);
        Assert.Equal("L2", SceneManager.GetActiveScene().name);
        Assert.Equal("L2", seenInAwake);
        Assert.Single(InterstitialAd.Shown);
    }

    [Fact]
    public void A_facebook_or_twitter_share_of_the_result_adds_coins_counted_on_from_the_shown_gain()
    {
        StartLoader();
        LevelResults();
        Finish("L2");
        // The share comes after the counting ends, so the shown gain starts from its final +15.
        Host.Run(10f);
        var prefs = DesiPlayerPrefs.Instance;
        finish.transform.Find("Canvas/Facebook").GetComponent<Button>().Click();
        // Each share adds 5 coins. The item reads 205 after the first share and 210 after the
        // second, and the profile file holds the new total at once.
        Assert.Equal("205", prefs.P1Items["EvlelorCoins"]);
        Assert.Contains("EvlelorCoins:205", ES2.Load<string>("01021995.aob?tag=P1Items"));
        Host.Run(2f);
        // Over two seconds the shown gain counts on from +15 to +20, and to +25 after the tweet.
        Assert.Equal(L("BAKICOINS") + ": +20", finish.EvlelorCoins.text);

        string tweet = null;
        // The handler takes the posted text out of the request's result dictionary.
        TwitterManager.requestDidFinishEvent += r => tweet = (string)((System.Collections.Generic.Dictionary<string, object>)r)["text"];
        finish.transform.Find("Canvas/Twitter").GetComponent<Button>().Click();
        // Clicking Twitter leaves the account logged in and posts a text holding the chapter name
        // and the star row.
        Assert.True(TwitterAndroid.isLoggedIn());
        Assert.Contains(L("CHAP3") + ": " + L("MAGICSTAR") + ": 12/0", tweet);
        Host.Run(2f);
        Assert.Equal(L("BAKICOINS") + ": +25", finish.EvlelorCoins.text);
        Assert.Equal("210", prefs.P1Items["EvlelorCoins"]);
    }
}
