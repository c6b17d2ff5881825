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
        // The game's server keeps its accounts and data in server/, which ships with two coupon codes.
        Host.ServerData(Path.Combine(AppContext.BaseDirectory, "server"));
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

        // Level 1 from the level map: its prompt, then a fresh start loads it through Fading and EMPTY.
        Host.Do(() => { home.PreElimPrompt("L1"); home.FreshStartConfirmed(); });
        Host.Run(1.5f);
        var level = SingletonRefrencee.Instance;
        Console.WriteLine($"t={Time.time:F2}s scene {SceneManager.GetActiveScene().name}: player {level.Player.transform.position}, camera {level.Camera.transform.position}");
        // Steer: a finger slides right on the left half of the screen, then a tap on the right half jumps.
        var left = new Vector3(Screen.width * 0.2f, 300);
        Host.Touches(new Touch { position = left, phase = TouchPhase.Began });
        Host.Step();
        Host.Touches(new Touch { position = left + new Vector3(100, 0), phase = TouchPhase.Moved });
        Host.Step();
        Host.Touches(new Touch { position = left + new Vector3(100, 0), phase = TouchPhase.Stationary });
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.2f);
            Console.WriteLine($"t={Time.time:F2}s player {level.Player.transform.position}, camera {level.Camera.transform.position}");
        }
        Host.Touches(new Touch { position = left + new Vector3(100, 0), phase = TouchPhase.Ended });
        Host.Step();
        Host.Touches();
        Host.Step();
        Host.Touches(new Touch { position = new Vector3(Screen.width * 0.8f, 300), fingerId = 1, phase = TouchPhase.Began });
        Host.Step();
        Host.Touches();
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.15f);
            Console.WriteLine($"t={Time.time:F2}s jump: player {level.Player.transform.position}, camera {level.Camera.transform.position}");
        }
        // The bee and the treant guard ahead enter the attack circle; twenty presses of the attack button kill the
        // bee, the first in the circle, then strike the treant, each blow spraying crystals.
        var bee = UnityEngine.Object.FindObjectOfType<BeeDamage>();
        var treant = UnityEngine.Object.FindObjectOfType<TreantMovement>();
        level.AutoAttackTriggerEnter.SendMessage("OnTriggerEnter2D", bee.GetComponent<CircleCollider2D>());
        level.AutoAttackTriggerEnter.SendMessage("OnTriggerEnter2D", treant.GetComponent<CircleCollider2D>());
        for (int i = 0; i < 20; i++)
        {
            level.CameraTracksPlayer.DilClicker();
            Host.Run(0.25f);
        }
        Console.WriteLine($"t={Time.time:F2}s attacks: bee health {bee.health}, treant health {treant.health}, energy {level.OnCollEnterEvents.EvlelorEnergy:F1}; "
            + $"kills {level.OnCollEnterEvents.MonsterKills} ({level.OnCollEnterEvents.MONSTERNAMETxt.text}); crystals {UnityEngine.Object.FindObjectsOfType<MonsterCrystalTorque>().Length}");

        // Level 1's fruit mini level, loaded as the level map does: a one-minute round, the fruits eaten,
        // then the finish screen counts up the results.
        Fading.Instance.SceneName = "MINIL1";
        SceneManager.LoadScene("EMPTY");
        Host.Run(0.5f);
        UnityEngine.Object.FindObjectOfType<MiniCountDown>().StartwithDelay(1);
        Host.Run(3f);
        var round = SingletonRefrencee.Instance;
        round.Apples = 300; round.Oranges = 200; round.Persemones = 100; round.Watermelons = 80; round.Blackberries = 50; round.Gaiamelons = 20;
        round.TotalFruitsCollected = 750;
        Host.Run(62f);
        var finish = UnityEngine.Object.FindObjectOfType<FinishScreen>();
        Host.Run(8f);
        var rows = new[] { finish.MagicStar, finish.Gems, finish.Fatality, finish.Monster, finish.Time, finish.SkillPoints, finish.EvlelorCoins };
        Console.WriteLine($"t={Time.time:F2}s finish screen, {finish.ChapterName.text}: " + string.Join(", ", rows.Select(r => r.text)));
        Console.WriteLine($"medal {finish.StarSystem.Played.Last()}; high-score ribbon {finish.Ribbon.gameObject.activeSelf}; coins {prefs.P1Items["EvlelorCoins"]}, skill points {prefs.P1Items["SkillPoints"]}");
        foreach (string error in Debug.Errors) Console.WriteLine("error: " + error);
    }

    // The discount banner of a price label, when the config lowered the price.
    static string Banner(GameObject label)
    {
        string off = label.transform.parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text;
        return off == "" ? "" : " (" + off + ")";
    }
}
