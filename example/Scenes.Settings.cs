using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The home screen's settings canvas: the main canvas with the version, the five panels that slide
// over it (language, controls with the scheme's dot, sounds with the music, sfx and vibration dots,
// game progress, connect), and the about page's leaves and credits with the logo.
public static partial class Scenes
{
    static void Settings(HomeScreenFuel home)
    {
        home.SettingsMenu = Off(new GameObject("SettingsMenu"));
        home.SettingsMenu.AddComponent<GraphicRaycaster>();
        var menu = home.SettingsMenu.AddComponent<SettingsMenu>();
        Transform canvas = menu.transform;
        menu.HomeScreenFuel = home;
        menu.CANVASMAINANIM = Child<Animation>(canvas, "CanvasMain");
        menu.VersionNumber = Child<TextMeshProUGUI>(menu.CANVASMAINANIM.transform, "Version");
        menu.CANVASFLAGANIM = Child<Animation>(canvas, "CanvasFlags");
        menu.CANVASCONTROLSANIM = Child<Animation>(canvas, "CanvasControls");
        menu.DOTCONTROL = Child(menu.CANVASCONTROLSANIM.transform, "DOTCONTROL");
        menu.CANVASSOUNDSANIM = Child<Animation>(canvas, "CanvasSounds");
        menu.DOTMUSIC = Child<Image>(menu.CANVASSOUNDSANIM.transform, "DOTMUSIC").gameObject;
        menu.DOTSFX = Child<Image>(menu.CANVASSOUNDSANIM.transform, "DOTSFX").gameObject;
        menu.DOTVIBR = Child<Image>(menu.CANVASSOUNDSANIM.transform, "DOTVIBR").gameObject;
        menu.DOTS = Sprites("dot", 2);
        menu.CANVASGAMEPROGRESSANIM = Child<Animation>(canvas, "CanvasGameProgress");
        menu.CANVASCONNECTANIM = Child<Animation>(canvas, "CanvasConnect");
        menu.Leaves6 = Off(Child(canvas, "Leaves6"));
        menu.CanvasCredits = Off(Child(canvas, "CanvasCredits"));
        menu.AOBLogo = Child<Image>(menu.CanvasCredits.transform, "Logo");
    }
}
