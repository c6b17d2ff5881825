using StandIn;
using UnityEngine;
using UnityEngine.UI;

// The scenes the program shows, built in code as the editor would have saved them: each builder makes the
// objects and wires their fields; Host runs their Awake/OnEnable once the builder returns.
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("StartLoader", StartLoader);
        Host.RegisterScene("EMPTY", () => { });
        Host.RegisterScene("SeasonSelect", () => { });
    }

    // The game's first scene: the persistent manager with its sound source, the language manager,
    // and Fading with its overlay images and animation.
    public static void StartLoader()
    {
        var manager = new GameObject("DesiPlayerPrefs");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<DesiPlayerPrefs>();
        manager.AddComponent<LanguageManager>();
        var fading = new GameObject("Fading").AddComponent<Fading>();
        fading.Anim = Child(fading.transform, "Anim").AddComponent<Animation>();
        fading.LoadingRenderer = Child(fading.Anim.transform, "Loading").AddComponent<Image>();
        fading.HomeRenderer = Child(fading.Anim.transform, "Home").AddComponent<Image>();
        fading.AdventureRenderer = Child(fading.Anim.transform, "Adventure").AddComponent<Image>();
    }

    public static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    // Starts the game from StartLoader and runs until the start has handed over to the next scene.
    public static void Start(float seconds = 2f)
    {
        Register();
        Host.LoadScene("StartLoader");
        Host.Run(seconds);
    }
}
