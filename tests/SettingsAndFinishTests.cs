using System.Linq;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using Prime31;
using StandIn;
using TMPro;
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
        FirebaseAnalytics.Events.Clear();
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // The home screen, its settings canvas (main canvas, the five sliding panels, the dots, the about
    // page) and the river's sound; the home screen's Settings button opens it.
    void OpenSettings()
    {
        Host.Version("1.4.2");
        Scenes.Start();
        home = DesiPlayerPrefs.Instance.HomeScreenFuel;
        Host.Build(() =>
        {
            var canvas = Off(new GameObject("SettingsMenu"));
            canvas.AddComponent<GraphicRaycaster>();
            menu = canvas.AddComponent<SettingsMenu>();
            Transform t = canvas.transform;
            menu.HomeScreenFuel = home;
            menu.DOTMUSIC = Scenes.Child<Image>(t, "DOTMUSIC").gameObject;
            menu.DOTSFX = Scenes.Child<Image>(t, "DOTSFX").gameObject;
            menu.DOTVIBR = Scenes.Child<Image>(t, "DOTVIBR").gameObject;
            menu.DOTCONTROL = Scenes.Child(t, "DOTCONTROL");
            menu.CANVASMAINANIM = Scenes.Child<Animation>(t, "CanvasMain");
            menu.CANVASFLAGANIM = Scenes.Child<Animation>(t, "CanvasFlags");
            menu.CANVASCONTROLSANIM = Scenes.Child<Animation>(t, "CanvasControls");
            menu.CANVASGAMEPROGRESSANIM = Scenes.Child<Animation>(t, "CanvasGameProgress");
            menu.CANVASCONNECTANIM = Scenes.Child<Animation>(t, "CanvasConnect");
            menu.CANVASSOUNDSANIM = Scenes.Child<Animation>(t, "CanvasSounds");
            menu.DOTS = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
            menu.Leaves6 = Off(new GameObject("Leaves6"));
            menu.CanvasCredits = Off(new GameObject("CanvasCredits"));
            menu.AOBLogo = Scenes.Child<Image>(menu.CanvasCredits.transform, "Logo");
            menu.VersionNumber = Scenes.Child<TextMeshProUGUI>(t, "Version");
            home.SettingsMenu = canvas;
            home.GPGMenu = new GameObject("GPGMenu");
            home.HomeScreenEvlelorTouch.RiverGO = new GameObject("River");
            home.HomeScreenEvlelorTouch.RiverGO.AddComponent<AudioSource>();
        });
        home.Settings();
        Host.Step();
    }

    [Fact]
    public void Each_settings_panel_slides_in_and_back_by_its_button_or_Escape()
    {
        OpenSettings();
        Assert.True(menu.gameObject.activeSelf && menu.GetComponent<GraphicRaycaster>().enabled);
        Assert.Equal("v1.4.2", menu.VersionNumber.text);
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
            panel.open();
            Assert.True(panel.anim.gameObject.activeSelf);
            Assert.Equal(new[] { "canvasMainSarkoLeft", "sarkoLeft" }, new[] { main.Last(), panel.anim.Played.Last() });
            Host.Press(KeyCode.Escape);
            Assert.Equal(new[] { "canvasMainSarkoRight", "sarkoRight" }, new[] { main.Last(), panel.anim.Played.Last() });
            panel.open();
            panel.back();
            Assert.Equal(new[] { "sarkoLeft", "sarkoRight", "sarkoLeft", "sarkoRight" }, panel.anim.Played);
        }
        // On the main canvas Escape slides nothing.
        int played = main.Count;
        Host.Press(KeyCode.Escape);
        Assert.Equal(played, main.Count);

        // About: the leaves, a frame later the credits with the language's logo; back (here Escape)
        // hides them after 1.8 s.
        menu.AboutClick();
        Assert.True(home.aboutBool && !home.settingsBool);
        Host.Step();
        Assert.True(menu.Leaves6.activeSelf && menu.CanvasCredits.activeSelf);
        Assert.Equal("Images/Shared/localization/AOBComplete/English", menu.AOBLogo.sprite.name);
        Host.Press(KeyCode.Escape);
        Assert.True(home.settingsBool && !home.aboutBool);
        Host.Run(1.7f);
        Assert.True(menu.CanvasCredits.activeSelf);
        Host.Run(0.2f);
        Assert.False(menu.Leaves6.activeSelf || menu.CanvasCredits.activeSelf);

        menu.SocialOpener("https://social.example/game");
        Assert.Equal(new[] { "https://social.example/game" }, Application.OpenedURLs);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "SocialSettingsMenu");
    }

    [Fact]
    public void Music_sfx_and_vibration_switch_off_and_on_their_sounds_and_saved_tags()
    {
        OpenSettings();
        var prefs = DesiPlayerPrefs.Instance;
        AudioSource music = home.GetComponent<AudioSource>(), river = home.HomeScreenEvlelorTouch.RiverGO.GetComponent<AudioSource>();
        menu.MUSICClick(); menu.SFXClick(); menu.VIBRClick();
        Assert.False(music.enabled || home.JungleAmbience.enabled || river.enabled);
        Assert.True(new[] { "MUSIC", "SFX", "VIBR" }.All(t => prefs.es2data.TagExists(t) && ES2.Exists("P1.aob?tag=" + t)));
        menu.soundsClick();
        Assert.True(new[] { menu.DOTMUSIC, menu.DOTSFX, menu.DOTVIBR }.All(d => d.GetComponent<Image>().sprite == menu.DOTS[1]));

        music.clip = null; home.JungleAmbience.clip = null;
        menu.MUSICClick(); menu.SFXClick(); menu.VIBRClick();
        Assert.True(music.enabled && home.JungleAmbience.enabled && river.enabled);
        Assert.Equal("Sounds/L1Theme", music.clip.name);
        Assert.Equal("Sounds/JungleAmbience", home.JungleAmbience.clip.name);
        Assert.True(new[] { menu.DOTMUSIC, menu.DOTSFX, menu.DOTVIBR }.All(d => d.GetComponent<Image>().sprite == menu.DOTS[0]));
        // Switched back on, the next start finds them on too.
        Assert.False(new[] { "MUSIC", "SFX", "VIBR" }.Any(t => prefs.es2data.TagExists(t) || ES2.Exists("P1.aob?tag=" + t)));
    }

    [Fact]
    public void Gesture_joystick_and_physical_controls_save_their_scheme_and_slide_the_dot()
    {
        OpenSettings();
        Transform dot = menu.DOTCONTROL.transform;
        Assert.True(dot.localPosition == new Vector3(-1188.6f, -105.8f, 0));
        foreach (var (click, scheme, y) in new (System.Action, int, float)[] { (menu.JoystickClick, 2, -158.8f), (menu.PhysicalClick, 3, -210.8f), (menu.GestureClick, 1, -105.8f) })
        {
            click();
            Assert.Equal(scheme, ES2.Load<int>("P1.aob?tag=CONTROLS"));
            Host.Step();
            Assert.True(dot.localPosition.y < -105.8f && dot.localPosition.y > -210.8f);
            Host.Run(1f);
            Assert.True(dot.localPosition == new Vector3(-1188.6f, y, 0));
        }
        var slide = typeof(SettingsMenu).GetField("AnimateNow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.False((bool)slide.GetValue(menu));
    }
}
