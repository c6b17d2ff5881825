/*
 * Tests enemies and level objects by running them frame by frame. Each test registers a level
 * builder, loads that level through EMPTY and then drives the components with collider messages,
 * touches and elapsed time. It checks their health, bar sprites, animations, sounds and saved
 * values. The level builder calls Player() and, where a level has doors, Doors(), so every load or
 * reload rebinds the shared fields to the new level's objects. The constructor resets the host
 * before each test, because xUnit builds one instance per test. Most tests end by expecting
 * Debug.Errors to be empty, so any error the components log fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Enemies and level objects (treants, bees, crystals, keys and doors, the chest, the zipline, the
// fruit mini-game), each in a small level that the game loads as the level map does: Fading is told
// the level and EMPTY is loaded.
public class EnemiesAndObjectsTests
{
    /// <summary>
    /// The player's OnCollEnterEvents, set by Player() on each load; kill counts, the bonus and the
    /// kill texts are read from it.
    /// </summary>
    OnCollEnterEvents hub;
    PlayerController2D controller;
    /// <summary>
    /// The player's attack circle; Hit() feeds monsters to it directly instead of relying on
    /// physics overlap.
    /// </summary>
    AutoAttackTriggerEnter circle;
    /// <summary>
    /// The camera's tracker, kept disabled; tests use it to reach the music source and the pause
    /// button.
    /// </summary>
    CameraTracksPlayer tracker;
    /// <summary>
    /// Four bar sprites named bar0 to bar3, handed to the hub. The treant test expects bars[1],
    /// bars[2] and bars[3] after its first three hits.
    /// </summary>
    readonly Sprite[] bars = Enumerable.Range(0, 4).Select(i => new Sprite { name = "bar" + i }).ToArray();

    public EnemiesAndObjectsTests()
    {
        // Starts from a reset host so that singletons and saves left by an earlier test do not
        // carry over.
        Host.Reset();
        // EMPTY has no objects of its own; Load() goes through it the way the level map does.
        Host.RegisterScene("EMPTY", () => { });
        Host.Build(Scenes.StartLoader);
    }

    /// <summary>
    /// Creates a named GameObject, adds one component and returns that component, so callers can
    /// set its fields in the same expression.
    /// </summary>
    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // The level: the player (hub first, its Awake fills SingletonRefrencee), the attack circle and the
    // camera, then the level's own objects.
    void Load(string scene, Action objects)
    {
        // The builder runs each time the scene loads, including on Reload(), which refills the
        // fields with the new level's objects.
        Host.RegisterScene(scene, () => { Player(); objects(); });
        // Fading must know the target level before EMPTY loads, because EMPTY forwards to whatever
        // level Fading holds.
        Fading.Instance.SceneName = scene;
        Host.LoadScene("EMPTY");
        // One frame must be enough for EMPTY to pass on to the level; the assertion fails the test
        // if it is not.
        Host.Step();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    void Player()
    {
        var player = new GameObject("Player") { layer = 9 };
        player.AddComponent<CircleCollider2D>();
        hub = player.AddComponent<OnCollEnterEvents>();
        player.AddComponent<PlatformerMotor2D>();
        controller = player.AddComponent<PlayerController2D>();
        // The same VisualChild object serves both the hub and the controller, so animations set
        // through either one land on one object.
        hub.VisualChild = controller.visualChild = Scenes.Child(player.transform, "VisualChild");
        hub.VisualChild.AddComponent<SkeletonAnimation>();
        controller.SkeletonContainer = Scenes.Child(player.transform, "SkeletonContainer");
        controller.SkeletonContainer.AddComponent<Animation>();
        hub.LevelNameGO = new GameObject("LevelName");
        hub.SpatialAudioSource = Make<AudioSource>("SpatialAudio");
        hub.LightAttackGO = new GameObject("LightAttack");
        hub.CrystalGO = Scenes.Crystal();
        hub.barSprites = bars;
        hub.MONSTERNAMETxt = Make<TextMeshProUGUI>("MonsterName");
        hub.BonusTexttxt = Make<TextMeshProUGUI>("BonusText");
        hub.DamageBonusAnim = Make<Animator>("DamageBonus");
        hub.Dil = Make<Animator>("Dil").gameObject;
        hub.MonsterDieBlast = new AudioClip { name = "MonsterDieBlast" };
        hub.Teleport_In = new AudioClip { name = "Teleport_In" };
        // The circle is a child of the player, so it travels with the player.
        circle = Scenes.Child(player.transform, "AutoAttack").AddComponent<AutoAttackTriggerEnter>();
        // The attack circle's trigger radius is 10.
        circle.gameObject.AddComponent<CircleCollider2D>().radius = 10;

        // The camera's following and HUD are not part of these jobs: it stays disabled, its Awake
        // still sets the level up.
        var rig = Scenes.Child(new GameObject("CameraHolder").transform, "CameraRig");
        rig.AddComponent<Animator>();
        var cam = Scenes.Child(rig.transform, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The tracker's fields are filled after it is disabled; its Awake still runs and sets the
        // level up.
        tracker = cam.AddComponent<CameraTracksPlayer>();
        tracker.enabled = false;
        tracker.CameraAudioSource = Scenes.Child(cam.transform, "Music").AddComponent<AudioSource>();
        tracker.JungleAmbience = Scenes.Child(cam.transform, "Ambience").AddComponent<AudioSource>();
        tracker.TimerRadial = Make<Animation>("TimerRadial").gameObject;
        tracker.LevelNameText = Make<TextMeshProUGUI>("LevelNameText");
        tracker.CHAPNAME = Make<TextMeshProUGUI>("CHAPNAME");
        tracker.DefeatBossName = Make<TextMeshProUGUI>("DefeatBossName");
        tracker.Canvas2 = new GameObject("Canvas2");
        // The camera and the hub share one Dil object.
        tracker.Dil = hub.Dil;
        tracker.PauseButton = new GameObject("PauseButton");
    }

    /// <summary>
    /// Simulates one attack on a monster: the enter message puts the monster into the circle's list
    /// before Attack() runs on that list, then one frame lets the damage effects run.
    /// </summary>
    void Hit(GameObject monster)
    {
        circle.gameObject.SendMessage("OnTriggerEnter2D", monster.GetComponent<CircleCollider2D>());
        circle.Attack();
        Host.Step();
    }

    [Fact]
    public void A_treant_loses_health_by_quarters_of_its_bar_and_its_death_counts_the_kill_and_bonus()
    {
        TreantMovement treant = null;
        Load("L2", () =>
        {
            // The 20 is passed as Scenes.Treant builds it; the test relies only on the health it
            // sets next.
            treant = Scenes.Treant("Spider", 20, new Vector3(4, 0, 0));
            // Health is set inside the builder, so the level starts with it. With hits of 2 shown
            // as "-2", health 8 falls 8, 6, 4, 2, 0: one quarter of the bar per hit.
            treant.health = 8;
        });
        var bar = treant.healthBarSprite;
        var shown = new List<Sprite>();
        for (int i = 0; i < 3; i++)
        {
            Hit(treant.gameObject);
            shown.Add(bar.sprite);
            // A 0.2 s gap between hits lets each hit's bar and text update run before the next
            // hit.
            Host.Run(0.2f);
        }
        // Health 6, 4 and 2 out of 8 are expected to show bars[1], bars[2] and bars[3]; the full
        // bar's bars[0] is never captured.
        Assert.Equal(new[] { bars[1], bars[2], bars[3] }, shown);
        Assert.Equal(2, treant.health);
        Assert.Equal("-2", treant.TextAboveTxt.text);
        Assert.Contains("healthbarshow", bar.GetComponent<Animation>().Played);
        // Crystals are sprayed on hits, not only on the kill.
        Assert.NotEmpty(Crystals());

        // The fourth hit takes the last 2 points, so this death pays a bonus of 5 and counts a
        // kill of 1.
        Hit(treant.gameObject);
        Host.Run(0.2f);
        Assert.True(treant.isDed);
        Assert.Null(bar.sprite);
        Assert.Equal(1, hub.MonsterKills);
        Assert.Equal(5, hub.bonusCounter);
        Assert.Equal("+5", hub.BonusTexttxt.text);
        // The displayed kill name is expected to be "Orb Spider" for a treant built as "Spider".
        Assert.Equal("Orb Spider", hub.MONSTERNAMETxt.text);
        Assert.Contains("MonsterKilled", hub.DamageBonusAnim.Triggers);
        Assert.Contains("DeathOut", treant.TranslateAnim.Triggers);
        Assert.Contains(hub.MonsterDieBlast, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);
        // The dead treant must be removed from the attack circle's list, or later attacks would
        // strike it again.
        Assert.DoesNotContain(treant.CircleCollider2D, circle.MonstersInAttackCircle);
        Assert.Contains(treant.transform.parent.gameObject, SingletonRefrencee.Instance.MonstersKilled);
        Assert.True(treant.Confetti.gameObject.activeSelf);
        // 2.7 s after the kill the treant's parent object is expected to be switched off.
        Host.Run(2.7f);
        Assert.False(treant.transform.parent.gameObject.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Two_quick_hits_that_kill_count_one_kill_and_a_hit_while_the_bar_shows_hides_it_again_later()
    {
        TreantMovement treant = null, dying = null;
        BeeDamage bee = null;
        Load("L1", () =>
        {
            treant = Scenes.Treant("Spider", 20, new Vector3(4, 0, 0));
            dying = Scenes.Treant("FOX", 20, new Vector3(5, 0, 0));
            dying.health = 4;
            bee = Scenes.Bee(new Vector3(20, 0, 0));
        });
        // Each monster takes two hits 0.5 s apart, then 2.5 s pass, so the bar that the hits
        // showed has time to hide again.
        foreach (GameObject monster in new[] { treant.gameObject, bee.gameObject })
        {
            Hit(monster);
            Host.Run(0.5f);
            Hit(monster);
            Host.Run(2.5f);
            // The exit message takes the monster out of the circle, as moving away would.
            circle.gameObject.SendMessage("OnTriggerExit2D", monster.GetComponent<CircleCollider2D>());
        }
        Assert.Contains("healthbarhide", treant.healthBarSprite.GetComponent<Animation>().Played);
        Assert.Contains("healthbarhide", bee.healthBarSprite.GetComponent<Animation>().Played);

        // The bee has taken two hits, leaving 10 of 14; setting 4 means two more hits of 2 kill
        // it.
        bee.health = 4;
        // Both hits land one frame apart, so the second arrives while the first hit's effects are
        // still running.
        Hit(dying.gameObject);
        Hit(dying.gameObject);
        Host.Run(0.5f);
        Hit(bee.gameObject);
        Hit(bee.gameObject);
        Host.Run(0.5f);
        // Two deaths are expected to give exactly two kills and a bonus of 5 for the treant plus 2
        // for the bee, making 7, with each monster listed once.
        Assert.Equal(2, hub.MonsterKills);
        Assert.Equal(7, hub.bonusCounter);
        Assert.Equal(2, SingletonRefrencee.Instance.MonstersKilled.Count);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void A_bee_is_bigger_in_later_levels()
    {
        var sizes = new List<float>();
        foreach (string level in new[] { "L1", "L2" })
        {
            BeeDamage bee = null;
            // The same random seed before each bee makes the random draws match in both levels, so
            // only the level changes the scale.
            Load(level, () => { UnityEngine.Random.InitState(5); bee = Scenes.Bee(new Vector3(20, 0, 0)); });
            sizes.Add(bee.transform.localScale.x);
        }
        // L2's scale over L1's must equal 1.25/1.15, about 1.087, to three decimals.
        Assert.Equal(1.25f / 1.15f, sizes[1] / sizes[0], 3);
    }

    /// <summary>
    /// Returns only active crystals, because FindObjectsOfType skips inactive objects.
    /// </summary>
    static IEnumerable<MonsterCrystalTorque> Crystals()
    {
        return UnityEngine.Object.FindObjectsOfType<MonsterCrystalTorque>();
    }

    [Fact]
    public void A_boss_has_health_by_level_and_its_death_shows_its_reward_and_fades_the_song()
    {
        // The attack value is stored before the level loads.
        DesiPlayerPrefs.Instance.P1Items["AttackVal"] = "5";
        TreantMovement boss = null;
        GameObject squirkle = null, tut = null;
        Load("L1", () =>
        {
            // With the attack value of 5, this boss is expected to start at 60 health in L1.
            boss = Scenes.Treant("TreantBoss", 30, new Vector3(4, 0, 0));
            squirkle = new GameObject("Squirkle");
            tut = new GameObject("Tut");
            // Tut and Squirkle start inactive, so switching them on can only come from the boss's
            // death.
            tut.SetActive(false);
            squirkle.AddComponent<SquirkleTut>().Tut = tut;
            squirkle.SetActive(false);
            boss.Squirkle = squirkle;
        });
        Assert.Equal(60, boss.health);
        Assert.True(tracker.CameraAudioSource.isPlaying);
        // Nine hits take 54 of the 60, 6 each, leaving 6, which is not yet a kill.
        for (int i = 0; i < 9; i++)
        {
            Hit(boss.gameObject);
        }
        Assert.Equal(6, boss.health);
        Assert.False(squirkle.activeSelf);
        // The tenth hit kills; 0.2 s later the reward object and its tutorial are expected to be
        // active.
        Hit(boss.gameObject);
        Host.Run(0.2f);
        Assert.True(squirkle.activeSelf);
        Assert.True(tut.activeSelf);
        // Within 1.1 s the level music is expected to fade to volume 0 and stop.
        Host.Run(1.1f);
        Assert.Equal(0f, tracker.CameraAudioSource.volume);
        Assert.False(tracker.CameraAudioSource.isPlaying);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void A_bee_loses_health_by_quarters_and_its_death_counts_the_kill_and_bonus()
    {
        BeeDamage bee = null;
        Load("L1", () => bee = Scenes.Bee(new Vector3(20, 0, 0)));
        // A bee in L1 starts with 14 health.
        Assert.Equal(14, bee.health);
        var shown = new List<Sprite>();
        // Health after each of the six hits is 12, 10, 8, 6, 4 and 2. The assertion expects 12 to
        // show b[0], 10 and 8 to show b[1], 6 and 4 to show b[2], and 2 to show b[3].
        for (int i = 0; i < 6; i++)
        {
            Hit(bee.gameObject);
            shown.Add(bee.healthBarSprite.sprite);
            Host.Run(0.3f);
        }
        var b = bee.barSprites;
        Assert.Equal(new[] { b[0], b[1], b[1], b[2], b[2], b[3] }, shown);
        Assert.Contains("ClawAttack", bee.GetComponent<Animator>().Played);

        // The seventh hit takes the last 2 points.
        Hit(bee.gameObject);
        Host.Run(0.3f);
        Assert.True(bee.isDed);
        Assert.Equal(1, hub.MonsterKills);
        // A bee pays a bonus of 2, against a treant's 5.
        Assert.Equal(2, hub.bonusCounter);
        Assert.Equal("+2", hub.BonusTexttxt.text);
        Assert.Equal("Hornet Bee", hub.MONSTERNAMETxt.text);
        // A bee's death blast plays on the player's spatial source, whereas the treant's played on
        // the unified source.
        Assert.Contains(hub.MonsterDieBlast, hub.SpatialAudioSource.OneShots);
        // The bee's body goes away and its death cloud shows; 2.7 s later the whole bee is
        // switched off.
        Assert.False(bee.MonsterBee.activeSelf);
        Assert.True(bee.deathCloud.activeSelf);
        Assert.Contains(bee.gameObject, SingletonRefrencee.Instance.MonstersKilled);
        Host.Run(2.7f);
        Assert.False(bee.gameObject.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void A_bee_closes_in_on_the_player_who_comes_near_and_stings_while_a_far_one_stays()
    {
        BeeDamage near = null, far = null;
        Load("L1", () =>
        {
            // The near bee is 8.5 units from the player, the far one 25.
            near = Scenes.Bee(new Vector3(8.5f, 0, 0));
            far = Scenes.Bee(new Vector3(25, 0, 0));
        });
        // Over 2.1 s with the player still, the near bee is expected not to move, so at 8.5 it is
        // not yet close enough to chase.
        Host.Run(2.1f);
        Assert.Equal(new Vector3(8.5f, 0, 0), near.transform.position);
        // The player steers right: a finger on the left half slides right, holds, and lifts.
        Host.Touches(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Began });
        Host.Step();
        Host.Touches(new Touch { position = new Vector2(300, 500), phase = TouchPhase.Moved });
        Host.Step();
        Host.Touches(new Touch { position = new Vector2(300, 500), phase = TouchPhase.Stationary });
        Host.Run(0.2f);
        Host.Touches(new Touch { position = new Vector2(300, 500), phase = TouchPhase.Ended });
        Host.Step();
        // No arguments clears the touches, so no finger is down for the next 2.6 s.
        Host.Touches();
        Host.Run(2.6f);
        var player = SingletonRefrencee.Instance.Player.transform;
        // After the player moves right, the near bee must have closed to between 2.5 and 3.1 units
        // and fired one sting, while the bee at 25 stays put.
        Assert.InRange(Vector3.Distance(near.transform.position, player.position), 2.5f, 3.1f);
        Assert.Equal(new Vector3(25, 0, 0), far.transform.position);
        var sting = near.GetComponent<MonsterBee>();
        Assert.True(near.GetComponent<Animator>().Bools["Sting Attack"]);
        Assert.Equal(1, sting.Stinger.Emitted);
        Assert.Contains(sting.StingerSoundEffect, sting.StingerAudioSource.OneShots);
        Assert.Equal(0, far.GetComponent<MonsterBee>().Stinger.Emitted);
        // 2.6 s more gives a second sting, one per cycle.
        Host.Run(2.6f);
        Assert.Equal(2, sting.Stinger.Emitted);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void A_bee_that_starts_near_the_player_stings_once_a_cycle()
    {
        BeeDamage bee = null;
        // Starting 5 units away, the bee stings without the player moving: once within 2.6 s and
        // again within 5.1 s.
        Load("L1", () => bee = Scenes.Bee(new Vector3(5, 0, 0)));
        var sting = bee.GetComponent<MonsterBee>();
        Host.Run(2.6f);
        Assert.Equal(1, sting.Stinger.Emitted);
        Host.Run(2.5f);
        Assert.Equal(2, sting.Stinger.Emitted);
    }

    [Fact]
    public void Crystals_pop_up_to_either_side_then_shrink_away_and_faster_on_the_ground()
    {
        Load("L1", () => { });
        // A fixed seed makes the sideways pushes repeat from run to run.
        UnityEngine.Random.InitState(3);
        // The spray is started on the hub directly, at the origin, with no monster involved.
        hub.StartCoroutine(hub.CrystalSpray(Vector3.zero));
        Host.Run(0.5f);
        var crystals = Crystals().ToArray();
        Assert.Equal(5, crystals.Length);
        var pushes = crystals.Select(c => c.GetComponent<Rigidbody2D>().velocity).ToArray();
        // Every crystal is expected to go up at 8 and sideways by at most 3.5, with at least one
        // to each side.
        Assert.All(pushes, v => { Assert.Equal(8f, v.y, 3); Assert.InRange(Math.Abs(v.x), 0f, 3.5f); });
        Assert.Contains(pushes, v => v.x > 0);
        Assert.Contains(pushes, v => v.x < 0);

        // A collider on layer 13 plays the ground.
        var ground = new GameObject("Ground") { layer = 13 }.AddComponent<BoxCollider2D>();
        crystals[0].gameObject.SendMessage("OnTriggerEnter2D", ground);
        // The grounded crystal is expected to go within 0.3 s while the others remain.
        Host.Run(0.3f);
        Assert.False(crystals[0].gameObject.activeSelf);
        Assert.True(crystals[1].gameObject.activeSelf);
        // At about 9.3 s from the spray the last crystal is still active but has started to
        // shrink; by 9.9 s all are off, with scale zero.
        Host.Run(8.5f);
        Assert.True(crystals[4].gameObject.activeSelf);
        Assert.True(crystals[4].transform.localScale.x < 1f);
        Host.Run(0.6f);
        Assert.All(crystals, c => Assert.False(c.gameObject.activeSelf));
        Assert.Equal(Vector3.zero, crystals[4].transform.localScale);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// Steps frame by frame until done() holds or the given seconds run out, then asserts done(). A
    /// condition that is already true costs no frame; one that never comes true fails the test
    /// after the budget.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Host.Frame)
        {
            Host.Step();
        }
        Assert.True(done());
    }

    /// <summary>
    /// The object starts inactive, so any later activation shows that the code under test switched
    /// it on.
    /// </summary>
    static GameObject Inactive(string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Set by Doors() inside the level builder, so after a reload these point at the new level's
    /// door manager and keys.
    /// </summary>
    SUML4DOORS doors;
    KeyScript key1, key2;

    // The four locked doors with their messages, blockades and shadows, and the keys of doors 1 and 2.
    void Doors()
    {
        doors = Make<SUML4DOORS>("DoorManager");
        doors.Canvas1 = Make<Animation>("Canvas1").gameObject.AddComponent<Canvas>();
        doors.Canvas2 = Make<Animation>("Canvas2").gameObject.AddComponent<Canvas>();
        doors.Canvas3 = Make<Animation>("Canvas3").gameObject.AddComponent<Canvas>();
        doors.Canvas4 = Make<Animation>("Canvas4").gameObject.AddComponent<Canvas>();
        doors.Door1 = new GameObject("Door1", typeof(BoxCollider2D), typeof(Animation));
        doors.Door2 = new GameObject("Door2", typeof(BoxCollider2D), typeof(Animation));
        doors.Door3 = new GameObject("Door3", typeof(BoxCollider2D), typeof(Animation));
        doors.Door4 = new GameObject("Door4", typeof(BoxCollider2D), typeof(Animation));
        doors.KeyTopCanvas = Inactive("KeyTopCanvas");
        doors.KeysInTopCanvas = Enumerable.Range(1, 4).Select(i => Inactive("Key" + i)).ToArray();
        doors.blockade = new GameObject("Blockade1");
        doors.blockade2 = new GameObject("Blockade2");
        doors.blockade3 = new GameObject("Blockade3");
        doors.blockade4 = new GameObject("Blockade4");
        doors.door1ROT = new GameObject("Door1ROT");
        doors.door2ROT = new GameObject("Door2ROT");
        doors.door3ROT = new GameObject("Door3ROT");
        doors.door4ROT = new GameObject("Door4ROT");
        foreach (GameObject rot in new[] { doors.door1ROT, doors.door2ROT, doors.door3ROT, doors.door4ROT })
        {
            // Doors stand at 90 degrees; an opened door is expected to be back at 0 after a
            // reload.
            rot.transform.eulerAngles = new Vector3(0, 0, 90);
        }
        // Door 2 has two shadows; the other doors have three.
        doors.bandhShadows1 = Enumerable.Range(0, 3).Select(i => new GameObject("Shadow1" + i)).ToArray();
        doors.bandhShadows2 = Enumerable.Range(0, 2).Select(i => new GameObject("Shadow2" + i)).ToArray();
        doors.bandhShadows3 = Enumerable.Range(0, 3).Select(i => new GameObject("Shadow3" + i)).ToArray();
        doors.bandhShadows4 = Enumerable.Range(0, 3).Select(i => new GameObject("Shadow4" + i)).ToArray();
        key1 = Key("keyparent1");
        key2 = Key("keyparent2");
    }

    /// <summary>
    /// Key objects carry the level-specific save tag pattern: in L2, "keyparent2" is saved under
    /// "L2keyparent2".
    /// </summary>
    KeyScript Key(string name)
    {
        var key = new GameObject(name, typeof(Animation), typeof(CircleCollider2D)).AddComponent<KeyScript>();
        key.DoorManager = doors.gameObject;
        key.KeyFoundAC = new AudioClip { name = "KeyFound" };
        return key;
    }

    // The level is loaded again as the game reloads it: through Fading and EMPTY.
    static void Reload(string scene)
    {
        // Reloading re-runs the builder registered by Load(), so every field is rebuilt from
        // scratch.
        LanguageManager.Instance.StartCoroutine(LanguageManager.Instance.ReloadSceneCoro2());
        Host.Run(0.1f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void A_picked_key_is_saved_and_lit_and_a_reloaded_level_restores_it_ready_for_its_door()
    {
        Load("L2", Doors);
        var data = DesiPlayerPrefs.Instance.es2data;
        // A collider that is not the player must not pick the key, so no save tag appears.
        key2.gameObject.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Stone"));
        Assert.False(data.TagExists("L2keyparent2"));
        key2.gameObject.SendMessage("OnTriggerEnter2D", SingletonRefrencee.Instance.Player.GetComponent<Collider2D>());
        // A picked key is saved as 1; using it on its door later saves -1.
        Assert.Equal(1, data.Load<int>("L2keyparent2"));
        Assert.Contains("KeyGayab", key2.GetComponent<Animation>().Played);
        Assert.Contains(key2.KeyFoundAC, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);
        // After 0.15 s the top canvas is expected to show with only the second key slot lit.
        Host.Run(0.15f);
        Assert.True(doors.KeyTopCanvas.activeSelf);
        Assert.Equal(new[] { false, true, false, false }, doors.KeysInTopCanvas.Select(k => k.activeSelf));
        Assert.Contains("keyfound", doors.CanvasMsgLockedAnim2.Played);

        Reload("L2");
        // key2 now points at the rebuilt key; because it was saved as picked, it is expected to be
        // destroyed, which Unity's == null reports, while the unpicked key1 remains.
        Assert.True(key2 == null);
        Assert.False(key1 == null);
        Assert.True(doors.KeyTopCanvas.activeSelf);
        Assert.Equal(new[] { false, true, false, false }, doors.KeysInTopCanvas.Select(k => k.activeSelf));
        // The restored key must still open door 2, which marks its save tag as used (-1).
        doors.YesOpen2();
        Assert.Contains("suml4door1", doors.Door2.GetComponent<Animation>().Played);
        Assert.Equal(-1, data.Load<int>("L2keyparent2"));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void YesOpen_opens_a_door_only_with_its_key_saves_it_opened_and_a_reloaded_level_keeps_it_open()
    {
        Load("L2", Doors);
        var data = DesiPlayerPrefs.Instance.es2data;
        // Without key 1, YesOpen must not play the door animation or write any save tag.
        doors.YesOpen();
        Assert.Empty(doors.Door1.GetComponent<Animation>().Played);
        Assert.False(data.TagExists("L2keyparent1"));

        key1.gameObject.SendMessage("OnTriggerEnter2D", SingletonRefrencee.Instance.Player.GetComponent<Collider2D>());
        Host.Run(0.15f);
        doors.YesOpen();
        // YesOpen2 is called without key 2 and must leave door 2 closed.
        doors.YesOpen2();
        Assert.Equal(new[] { "suml4door1" }, doors.Door1.GetComponent<Animation>().Played);
        Assert.Empty(doors.Door2.GetComponent<Animation>().Played);
        Assert.Contains("doormsgusekeyrev", doors.CanvasMsgLockedAnim1.Played);
        // Opening removes the blockade and clears the top canvas and its key slot.
        Assert.False(doors.blockade.activeSelf);
        Assert.False(doors.KeyTopCanvas.activeSelf);
        Assert.False(doors.KeysInTopCanvas[0].activeSelf);
        Assert.Equal(-1, data.Load<int>("L2keyparent1"));

        Reload("L2");
        // The restored door state is checked one frame after the reload.
        Host.Step();
        // Door 1, saved as opened, comes back at rotation 0 with its collider off, its blockade
        // and shadows destroyed and its key gone; door 2 keeps its 90 degrees and its collider.
        Assert.Equal(Vector3.zero, doors.door1ROT.transform.eulerAngles);
        Assert.Equal(90f, doors.door2ROT.transform.eulerAngles.z, 3);
        Assert.False(doors.Door1.GetComponent<BoxCollider2D>().enabled);
        Assert.True(doors.Door2.GetComponent<BoxCollider2D>().enabled);
        Assert.True(doors.blockade == null);
        Assert.All(doors.bandhShadows1, s => Assert.True(s == null));
        Assert.True(key1 == null);
        Assert.False(doors.KeyTopCanvas.activeSelf);
        Assert.False(doors.KeysInTopCanvas[0].activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void A_chest_opens_after_the_player_stays_inside_for_4_s_and_not_if_the_player_leaves()
    {
        CHEST chest = null;
        Load("L2", () =>
        {
            chest = Make<CHEST>("Chest");
            // With Gems set, the chest is expected to show only the gems object at load.
            chest.Gems = true;
            chest.GemsGO = Inactive("Gems");
            chest.EvlelorCoinsGO = Inactive("Coins");
            chest.FruitsGO = Inactive("Fruits");
            chest.ChestAnim = Make<Animator>("ChestModel");
            chest.LoadAnim = Make<Animation>("Loader");
            chest.PS = Make<ParticleSystem>("Sparkles");
        });
        Assert.True(chest.GemsGO.activeSelf);
        Assert.False(chest.EvlelorCoinsGO.activeSelf);
        var player = SingletonRefrencee.Instance.Player.GetComponent<Collider2D>();

        // A non-player collider entering must not start the timer.
        chest.gameObject.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Monster"));
        chest.gameObject.SendMessage("OnTriggerEnter2D", player);
        Host.Run(3f);
        chest.gameObject.SendMessage("OnTriggerExit2D", player);
        // Three seconds inside then leaving gives three TreasureLoad plays and no opening, so time
        // spent before the exit does not count later.
        Host.Run(2f);
        Assert.Empty(chest.ChestAnim.Triggers);
        Assert.Equal(0, chest.PS.Emitted);
        Assert.Equal(3, chest.LoadAnim.Played.Count(a => a == "TreasureLoad"));

        chest.gameObject.SendMessage("OnTriggerEnter2D", player);
        // At 3.9 s inside nothing has opened; by 4.1 s the chest gets one Open trigger and emits
        // 20 sparkles.
        Host.Run(3.9f);
        Assert.Empty(chest.ChestAnim.Triggers);
        Host.Run(0.2f);
        Assert.Equal(new[] { "Open" }, chest.ChestAnim.Triggers);
        Assert.Equal(20, chest.PS.Emitted);
        // Two seconds after opening, the gems are gone, the sparkles total 40 and the chest has
        // disabled itself.
        Host.Run(2f);
        Assert.False(chest.GemsGO.activeSelf);
        Assert.Equal(40, chest.PS.Emitted);
        Assert.False(chest.enabled);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void The_zipline_plays_once_all_its_fences_are_down()
    {
        ZiplinesManager zipline = null;
        GameObject[] fences = null;
        Load("L2", () =>
        {
            // Standing fences, tilted a little as placed in the level.
            fences = Enumerable.Range(1, 2).Select(i => new GameObject("Fence" + i)).ToArray();
            foreach (GameObject fence in fences)
            {
                // 355 degrees counts as standing.
                fence.transform.eulerAngles = new Vector3(0, 0, 355);
            }
            zipline = Make<ZiplinesManager>("Zipline");
            zipline.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Zipline" };
            Scenes.Child(zipline.transform, "Gear").AddComponent<AudioSource>().enabled = false;
            zipline.Fences = fences;
        });
        var ride = zipline.GetComponent<Animation>();
        var gear = zipline.transform.Find("Gear").GetComponent<AudioSource>();
        Host.Run(1f);
        // One fence at 270 is not enough to start the ride.
        fences[0].transform.eulerAngles = new Vector3(0, 0, 270);
        Host.Run(1f);
        Assert.Empty(ride.Played);
        Assert.False(gear.enabled);
        // With the second fence at 262, both are down, so within 1 s the ride plays once and the
        // gear sound is enabled.
        fences[1].transform.eulerAngles = new Vector3(0, 0, 262);
        Host.Run(1f);
        Assert.Equal(new[] { "Zipline" }, ride.Played);
        Assert.True(gear.enabled);
        Host.Run(2f);
        // Two more seconds must not replay the ride.
        Assert.Single(ride.Played);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// Builds the mini-game's countdown with its texts, images, animations and sounds; the level
    /// prompt starts inactive so that showing it can be observed.
    /// </summary>
    static MiniCountDown Mini()
    {
        var mini = Make<MiniCountDown>("MiniCountDown");
        mini.TotalFruitText = Make<TextMeshProUGUI>("TotalFruit");
        mini.CountDownTxt = Make<TextMeshProUGUI>("CountDown");
        mini.EatSpriteRenderer = Make<Image>("Eat");
        mini.TimesUpSpriteRenderer = Make<Image>("TimesUp");
        mini.threeTwoOneGo = Make<Animation>("321Go").gameObject;
        mini.GameObjectAnim = Make<Animation>("GameObjectAnim");
        mini.POPUPLEVELPROMPT = Inactive("PopUpLevelPrompt", typeof(Animation));
        mini.TimesUP = new AudioClip { name = "TimesUP" };
        mini.GO321 = new AudioClip { name = "GO321" };
        mini.CanvasParent = new GameObject("Canvas");
        return mini;
    }

    [Fact]
    public void The_fruit_mini_game_counts_down_then_saves_the_results_and_loads_the_finish_screen_through_EMPTY()
    {
        // The finish screen must be registered, because the game loads it when the round ends.
        Host.RegisterScene("FinishScreen", () => { });
        MiniCountDown mini = null;
        Load("MINIL1", () => mini = Mini());
        var oneShots = DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots;
        var intro = mini.threeTwoOneGo.GetComponent<Animation>();
        // On load the pause button is hidden and the prompt is shown, with both sprites filled in.
        Assert.False(tracker.PauseButton.activeSelf);
        Assert.True(mini.POPUPLEVELPROMPT.activeSelf);
        Assert.NotNull(mini.TimesUpSpriteRenderer.sprite);
        Assert.NotNull(mini.EatSpriteRenderer.sprite);

        // The one-minute round is chosen.
        mini.StartwithDelay(1);
        Assert.False(controller.enabled);
        Assert.Equal("1:00", mini.CountDownTxt.text);
        Assert.Contains("FruitsStartPopUpRev", mini.POPUPLEVELPROMPT.GetComponent<Animation>().Played);
        // Within 2.4 s the 3-2-1 intro and its sound have played, and control and the pause button
        // are back.
        Host.Run(2.4f);
        Assert.Contains("321eat", intro.Played);
        Assert.Contains(mini.GO321, oneShots);
        Assert.True(tracker.PauseButton.activeSelf);
        Assert.Contains("GameObjectMINIL1", mini.GameObjectAnim.Played);
        Assert.True(controller.enabled);
        Assert.False(SingletonRefrencee.Instance.Paused);
        // The clock must tick to 0:59 within 1.1 s.
        RunUntil(() => mini.CountDownTxt.text == "0:59", 1.1f);

        // The fruits eaten in the round.
        var s = SingletonRefrencee.Instance;
        s.Apples = 300; s.Oranges = 200; s.Persemones = 100; s.Watermelons = 80; s.Blackberries = 50; s.Gaiamelons = 20;
        // The total is set by hand; within 0.2 s the text is expected to read "+750".
        s.TotalFruitsCollected = 750;
        Host.Run(0.2f);
        Assert.Equal("+750", mini.TotalFruitText.text);

        // Up to 60 s more is allowed for the clock to reach 0:00; the round then ends with the
        // times-up animation and sound.
        RunUntil(() => mini.CountDownTxt.text == "0:00", 60f);
        Assert.Contains("MiniTimesUp", intro.Played);
        Assert.Contains(mini.TimesUP, oneShots);
        Assert.True(s.EndScreen);
        Assert.False(controller.enabled);
        // Within 1.1 s the game pauses, teleports the player out, records MINIL1 as the returning
        // level and starts the loading fade.
        RunUntil(() => s.Paused, 1.1f);
        Assert.Contains("TeleportIn", controller.SkeletonContainerAnim.Played);
        Assert.Contains(hub.Teleport_In, oneShots);
        Assert.Equal("MINIL1", DesiPlayerPrefs.Instance.ReturningLevel);
        Assert.Contains("LoadingEvlelor", Fading.Instance.Anim.Played);

        // The finish screen loads within 1 s.
        RunUntil(() => SceneManager.GetActiveScene().name == "FinishScreen", 1f);
        Assert.Equal("FinishScreen", Fading.Instance.SceneName);
        var results = new[] { "APPLE", "ORANGE", "PERSIMMON", "WATERMELON", "BLACKBERRY", "GAIAMELON", "TOTALFRUITS", "HIGHSCORE", "OldEvlelorCoins", "EvlelorCoinsGained", "SKATEND" };
        // Each fruit count is saved as set, together with a high score of 1, old coins of 200, 8
        // coins gained and SKATEND 50.
        Assert.Equal(new[] { 300, 200, 100, 80, 50, 20, 750, 1, 200, 8, 50 }, results.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(750, ES2.Load<int>("P1.aob?tag=MINIL1dur1"));
        Assert.Equal(3, ES2.Load<int>("P1.aob?tag=MINIL1MEDAL"));
        string items = ES2.Load<string>("01021995.aob?tag=P1Items");
        // The saved item string is expected to hold coins of 208 (200 old plus 8 gained) and 50
        // skill points.
        Assert.Contains("EvlelorCoins:208", items);
        Assert.Contains("SkillPoints:50", items);
        Assert.Empty(Debug.Errors);
    }
}
