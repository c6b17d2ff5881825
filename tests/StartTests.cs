/*
 * Tests for saving, scene changes, localized text and small scene components. The component tests
 * build bare GameObjects inside Host.Build, step a frame so their startup code runs, then check
 * the text, sound, animation or transform that is left. Saved data is checked in two places, the
 * loaded es2data and es2dataProfiles objects and the files on disk read through ES2, and several
 * checks look at both.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Saving, language and the start scene: DesiPlayerPrefs, LanguageManager, Fading and the localized text.
public class StartTests
{
    public StartTests()
    {
        Host.Reset();
    }

    [Fact]
    public void A_first_run_creates_the_profile_and_a_second_run_loads_what_it_saved()
    {
        Scenes.Start();
        // With no save to find, the first start goes on to SeasonSelect and creates the profiles
        // file: a default first profile, 200 coins, and the wearable slots and first items in this
        // order.
        Assert.Equal("SeasonSelect", SceneManager.GetActiveScene().name);
        var prefs = DesiPlayerPrefs.Instance;
        Assert.True(prefs.FirstTime);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "01021995.aob")));
        Assert.Equal("---defaultprofile---", prefs.es2dataProfiles.Load<string>("P1"));
        Assert.Equal("200", prefs.P1Items["EvlelorCoins"]);
        Assert.Equal(new[] { "Head", "Specs", "Cap", "Neck", "Scarf", "Pack" }, prefs.P1Wearables.Keys);
        Assert.Equal(new[] { "EvlelorCoins", "Gems", "SkillPoints", "EvlelorEnergy", "JumpVal" }, prefs.P1Items.Keys.Take(5));

        prefs.P1Items["EvlelorCoins"] = "950";
        prefs.P1Items["PROD3"] = "1";
        prefs.P1Wearables["Cap"] = "1";
        // Items and wearables are saved with SaveES2ProfilesData, game data with SaveES2Data; a
        // value saved by neither is lost at the restart.
        prefs.SaveES2ProfilesData();
        prefs.es2data.Add("L1MEDAL", 2);
        prefs.SaveES2Data();

        // Resetting with the same persistent path restarts the app but keeps its files.
        Host.Reset(Application.persistentDataPath);
        Scenes.Start();
        prefs = DesiPlayerPrefs.Instance;
        Assert.False(prefs.FirstTime);
        Assert.Equal("950", prefs.P1Items["EvlelorCoins"]);
        Assert.Equal("1", prefs.P1Items["PROD3"]);
        Assert.Equal("1", prefs.P1Wearables["Cap"]);
        Assert.Equal(2, prefs.es2data.Load<int>("L1MEDAL"));
    }

    [Fact]
    public void Reset_level_drops_only_that_levels_progress()
    {
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        // Level 2's checkpoint, finish and two star tags, plus level 3's finish tag, which must
        // survive.
        foreach (string tag in new[] { "L2cpname", "L2Finished", "L2STAR0", "L2STAR1", "L3Finished" }) prefs.es2data.Add(tag, 1);
        // With a star length of 2, the star tags L2STAR0 and L2STAR1 are both expected gone.
        prefs.es2data.Add("L2STARLength", 2);
        // Saving first lets the file check below show that ResetLevel also updates the file.
        prefs.SaveES2Data();
        prefs.ResetLevel("L2");
        Assert.False(prefs.es2data.TagExists("L2cpname") || prefs.es2data.TagExists("L2STAR1") || prefs.es2data.TagExists("L2Finished"));
        Assert.True(prefs.es2data.TagExists("L3Finished"));
        Assert.False(ES2.LoadAll("P1.aob").TagExists("L2STAR0"));
    }

    [Fact]
    public void Fading_goes_through_EMPTY_and_uncovers_the_new_scene()
    {
        // L1 is built with one DECORATIVE object, which must be gone once the scene is uncovered.
        Host.RegisterScene("L1", () => new GameObject("Bush") { tag = "DECORATIVE" });
        Scenes.Start();
        var fading = Fading.Instance;
        // The start logs a SceneLoaded event with the scene's name as its parameter.
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "SceneLoaded" && e.ParameterName == "SeasonSelect");

        // Home shows the home renderer and starts LoadingEvlelor; an empty name shows the
        // adventure renderer instead.
        fading.BeginFadeIn("Home");
        Assert.True(fading.HomeRenderer.gameObject.activeSelf && !fading.AdventureRenderer.gameObject.activeSelf);
        Assert.NotNull(fading.LoadingRenderer.sprite);
        Assert.True(fading.Anim.IsPlaying("LoadingEvlelor"));
        fading.BeginFadeIn("");
        Assert.True(!fading.HomeRenderer.gameObject.activeSelf && fading.AdventureRenderer.gameObject.activeSelf);

        // SceneName is the scene that EMPTY hands over to. Two frames after EMPTY loads, L1 is
        // active, the name is kept and the reverse animation uncovers the scene.
        fading.SceneName = "L1";
        SceneManager.LoadScene("EMPTY");
        Host.Step();
        Host.Step();
        Assert.Equal("L1", SceneManager.GetActiveScene().name);
        Assert.Equal("L1", fading.SceneName);
        Assert.Equal("LoadingEvlelorRev", fading.Anim.Played.Last());
        Assert.False(GameObject.Find("Bush") != null);

        // From a level, the fade to the finish screen stores that level as the one to return to.
        fading.BeginFadeToFinishScreen();
        Assert.Equal("L1", DesiPlayerPrefs.Instance.ReturningLevel);
    }

    static T Text<T>(string name, string text = "") where T : TMP_Text
    {
        // Creates the object and its text component with a starting text for the component under
        // test to change.
        var t = new GameObject(name).AddComponent<T>();
        t.text = text;
        return t;
    }

    [Fact]
    public void Localized_text_takes_the_languages_strings_and_font()
    {
        Scenes.Start();
        var lang = LanguageManager.Instance;
        TextMeshPro applied = null, kept = null, fontOnly = null;
        TextMeshProUGUI custom = null, coins = null, unlock = null;
        // Components added inside Build run their startup on the next step.
        Host.Build(() =>
        {
            applied = Text<TextMeshPro>("A"); applied.gameObject.AddComponent<TextApplier>().TextToApply = "HELP";
            // An empty key leaves the authored text but still gives it the language's font.
            kept = Text<TextMeshPro>("B", "as authored"); kept.gameObject.AddComponent<TextApplier>().TextToApply = "";
            fontOnly = Text<TextMeshPro>("C", "as authored"); fontOnly.gameObject.AddComponent<FontApplier>().TextToApply = "HELP";
            fontOnly.gameObject.AddComponent<FontAutoSize>();
            custom = Text<TextMeshProUGUI>("TIME"); custom.gameObject.AddComponent<TextMeshCustomText>().FrontString = "> ";
            coins = Text<TextMeshProUGUI>("BAKICOINS"); coins.gameObject.AddComponent<TextMeshCustomText>();
        });
        Host.Step();
        Assert.Equal(lang.LMan.getString("HELP"), applied.text);
        Assert.Same(lang.FontInUse, applied.font);
        Assert.Equal("as authored", kept.text);
        Assert.Same(lang.FontInUse, kept.font);
        // TextApplier removes itself once it has applied the text.
        Assert.Null(applied.GetComponent<TextApplier>());
        // In the default language FontApplier keeps the authored text, turns auto-sizing off, and
        // removes itself and FontAutoSize.
        Assert.Equal("as authored", fontOnly.text);
        Assert.False(fontOnly.enableAutoSizing);
        Assert.Null(fontOnly.GetComponent<FontApplier>());
        Assert.Null(fontOnly.GetComponent<FontAutoSize>());
        // TextMeshCustomText takes its key from the object's name and puts FrontString before the
        // text; for BAKICOINS it adds the +3 power-ups text.
        Assert.Equal("> " + lang.LMan.getString("TIME"), custom.text);
        Assert.Equal(lang.LMan.getString("BAKICOINS") + ", +3 " + lang.LMan.getString("POWERUPS"), coins.text);

        // In Japanese FontApplier does apply its key's text, and FontAutoSize turns auto-sizing on
        // with sizes from 20 to 27.4.
        lang.currentLang = "Japanese";
        Host.Build(() =>
        {
            fontOnly = Text<TextMeshPro>("C", "as authored"); fontOnly.gameObject.AddComponent<FontApplier>().TextToApply = "HELP";
            unlock = Text<TextMeshProUGUI>("UNLOCK"); unlock.gameObject.AddComponent<FontAutoSize>();
        });
        Host.Step();
        Assert.Equal(lang.LMan.getString("HELP"), fontOnly.text);
        Assert.True(unlock.enableAutoSizing);
        Assert.Equal(27.4f, unlock.fontSizeMax);
        Assert.Equal(20f, unlock.fontSizeMin);
    }

    [Fact]
    public void Sprite_prefix_and_two_line_names()
    {
        TextMeshProUGUI ui = null;
        TextMeshPro himalayas = null;
        Host.Build(() =>
        {
            ui = Text<TextMeshProUGUI>("Coins", "250"); ui.gameObject.AddComponent<AddSpriteToText>().spriteIndex = 3;
            himalayas = Text<TextMeshPro>("Name", "Stone Valley"); himalayas.gameObject.AddComponent<TheHimalayas>();
        });
        Host.Step();
        // The index becomes a sprite tag placed before the existing text.
        Assert.Equal("<sprite=3>250", ui.text);
        // The first word goes on its own line, 16 sizes smaller, and the rest goes below it.
        Assert.Equal("<size=-16>Stone</size><br>Valley", himalayas.text);
    }

    [Fact]
    public void Button_sounds_play_unless_sfx_is_off()
    {
        Scenes.Start();
        var clip = new AudioClip();
        Button plain = null, pitched = null;
        Host.Build(() =>
        {
            // ButtonSound plays through the shared audio source; the custom-pitch component adds
            // its own AudioSource and sets it to its pitch.
            plain = new GameObject("B1").AddComponent<Button>(); plain.gameObject.AddComponent<ButtonSound>().ClickSound = clip;
            pitched = new GameObject("B2").AddComponent<Button>();
            var p = pitched.gameObject.AddComponent<ButtonSoundCustomPitch>(); p.ClickSound = clip; p.pitchDirection = 1.3f;
        });
        Host.Step();
        plain.Click(); pitched.Click();
        var own = pitched.GetComponent<AudioSource>();
        Assert.Equal(new[] { clip }, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);
        Assert.Equal(new[] { clip }, own.OneShots);
        Assert.Equal(1.3f, own.pitch);

        // Any SFX tag turns sound effects off, so the second clicks add nothing and each list
        // keeps its one clip.
        DesiPlayerPrefs.Instance.es2data.Add("SFX", 1);
        plain.Click(); pitched.Click();
        Assert.Single(DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);
        Assert.Single(own.OneShots);
    }

    [Fact]
    public void Lotus_goes_once_saved_and_master_vector_shows_until_learnt()
    {
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        // Lotus7 is marked as taken in the game data.
        prefs.es2data.Add("Lotus7", 1);
        GameObject saved = null, fresh = null;
        MasterVector vector = null;
        Host.Build(() =>
        {
            // Each LOTUS sits on a child object, yet the whole parent is expected to go when the
            // parent's name is saved.
            saved = new GameObject("Lotus7"); new GameObject("L").AddComponent<LOTUS>().transform.SetParent(saved.transform);
            fresh = new GameObject("Lotus8"); new GameObject("L").AddComponent<LOTUS>().transform.SetParent(fresh.transform);
            vector = new GameObject("Vector").AddComponent<MasterVector>();
            vector.English = new GameObject("English");
            vector.gameObject.AddComponent<Canvas>().enabled = false;
            vector.gameObject.AddComponent<Animation>();
        });
        Host.Step();
        // Unity's == treats a destroyed object as equal to null, which is how the removal is seen.
        Assert.True(saved == null);
        Assert.True(fresh != null);

        // The vector's canvas stays off through 2.9 s and is on by 3.1 s, playing its jump
        // animation; Rev then plays the reverse animation.
        Host.Run(2.9f);
        Assert.False(vector.GetComponent<Canvas>().enabled);
        Host.Run(0.2f);
        Assert.True(vector.GetComponent<Canvas>().enabled);
        Assert.True(vector.GetComponent<Animation>().IsPlaying("MasterVectorJump"));
        vector.Rev();
        Assert.True(vector.GetComponent<Animation>().IsPlaying("MasterVectorJumpRev"));

        // Once VectorJumpVal is set, a new vector removes itself within two frames.
        prefs.P1Items["VectorJumpVal"] = "1";
        Host.Build(() => { vector = new GameObject("Vector2").AddComponent<MasterVector>(); });
        Host.Step(); Host.Step();
        Assert.True(vector == null);
    }

    [Fact]
    public void Duck_drags_spins_and_rescales_except_over_ui()
    {
        Scenes.Start();
        // At z -10 the camera looks along +z at the duck's plane at z 0, so screen points map back
        // to world points on that plane.
        var cam = new GameObject("Cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        ObjectsDrag duck = null;
        Host.Build(() =>
        {
            duck = new GameObject("Duck").AddComponent<ObjectsDrag>();
            duck.gameObject.AddComponent<SpriteRenderer>();
            duck.Camera = cam;
            duck.Duck_1 = new AudioClip(); duck.Duck_2 = new AudioClip();
        });
        Host.Step();
        var sounds = DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots;
        Host.Mouse(cam.WorldToScreenPoint(Vector3.zero));
        duck.SendMessage("OnMouseDown");
        // A press flips the duck with a -1.4 x scale, raises its sorting order to 5 and plays the
        // first sound.
        Assert.Equal(new Vector3(-1.4f, 1.4f, 1f), duck.transform.localScale);
        Assert.Equal(5, duck.GetComponent<SpriteRenderer>().sortingOrder);
        Host.Mouse(cam.WorldToScreenPoint(new Vector3(2, 1, 0)));
        duck.SendMessage("OnMouseDrag");
        // Dragging to the screen point of (2, 1, 0) moves the duck there and tilts it to 0.6
        // degrees around z.
        Assert.True(Vector3.Distance(new Vector3(2, 1, 0), duck.transform.position) < 1e-3f);
        Assert.Equal(0.6f, duck.transform.eulerAngles.z, 3);
        duck.SendMessage("OnMouseUp");
        // Release brings the scale back to 1 and plays the second sound.
        Assert.Equal(Vector3.one, duck.transform.localScale);
        Assert.Equal(new[] { duck.Duck_1, duck.Duck_2 }, sounds);

        // Over UI a press changes nothing and plays no sound.
        Host.PointerOverUI(true);
        duck.SendMessage("OnMouseDown");
        Assert.Equal(Vector3.one, duck.transform.localScale);
        Assert.Equal(2, sounds.Count);
    }
}
