// The host: plays Unity's part for the game's scripts on the engine stand-in. It starts the game from its
// StartLoader scene, steps frames and prints what changes. The argument names the persistent data folder
// (by default one in the temp folder, so a second run loads what the first saved).
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        Host.Reset(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example-data"));
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"t={Time.time:F2}s scene {scene.name} loaded");
        Host.LoadScene("StartLoader");
        Host.Run(2f);

        var prefs = DesiPlayerPrefs.Instance;
        var lang = LanguageManager.Instance;
        Console.WriteLine($"data folder {Application.persistentDataPath}");
        Console.WriteLine($"first run: {prefs.FirstTime}; profile {prefs.es2dataProfiles.Load<string>("P1")}; coins {prefs.P1Items["EvlelorCoins"]}, gems {prefs.P1Items["Gems"]}");
        Console.WriteLine($"language {lang.currentLang}: L1 = \"{lang.LMan.getString("L1")}\"");
        foreach (string error in Debug.Errors) Console.WriteLine("error: " + error);
    }
}
