// The host: plays Unity's part for the game's scripts on the engine stand-in. It starts the game from its
// StartLoader scene, steps frames and prints what changes. The argument names the persistent data folder
// (by default one in the temp folder, so a second run loads what the first saved). The web stand-in serves
// the shop config that ships in web/.
using System;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        Host.Reset(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example-data"));
        Host.WebRoot(Path.Combine(AppContext.BaseDirectory, "web"));
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"t={Time.time:F2}s scene {scene.name} loaded");
        Host.LoadScene("StartLoader");
        Host.Run(2f);

        var prefs = DesiPlayerPrefs.Instance;
        var lang = LanguageManager.Instance;
        Console.WriteLine($"data folder {Application.persistentDataPath}");
        Console.WriteLine($"first run: {prefs.FirstTime}; profile {prefs.es2dataProfiles.Load<string>("P1")}; coins {prefs.P1Items["EvlelorCoins"]}, gems {prefs.P1Items["Gems"]}");
        Console.WriteLine($"language {lang.currentLang}: L1 = \"{lang.LMan.getString("L1")}\"");

        // The intro plays, then the home screen shows.
        Host.Run(12f);
        var home = prefs.HomeScreenFuel;
        var pet = prefs.HomeScreenEvlelorTouch;
        Console.WriteLine($"t={Time.time:F2}s home screen: profile {prefs.es2dataProfiles.Load<string>("P1")}; coins {home.CoinsText1.text}, gems {home.GemsQuanityTxtUGUI.text}");
        var prices = GameObject.FindGameObjectsWithTag("PRICES").OrderBy(p => prefs.IntParseFast(p.name.Substring(4)))
            .Select(p => p.name + " " + p.GetComponent<TextMeshPro>().text + Banner(p));
        Console.WriteLine("shop prices: " + string.Join(", ", prices));
        Console.WriteLine($"update prompt: {pet.UpdateAvailable.gameObject.activeSelf}; custom ad: {pet.ADCUSTOM.sprite != null}; sign-in panel: {home.SignInWindowAnim.gameObject.activeSelf}");
        foreach (string error in Debug.Errors) Console.WriteLine("error: " + error);
    }

    // The discount banner of a price label, when the config lowered the price.
    static string Banner(GameObject label)
    {
        string off = label.transform.parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text;
        return off == "" ? "" : " (" + off + ")";
    }
}
