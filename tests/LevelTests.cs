/*
 * Runs whole levels through Host and checks what the player, camera, HUD and saved profile end up
 * as. Each fact calls StartLevel, which builds the start scene's persistent objects, seeds prices,
 * the control scheme and profile items, then registers and loads a level scene with any extra test
 * objects. The fact then feeds touches, mouse messages, joystick axes, button events or direct
 * calls, and advances time with Step and Run before asserting. Body, Finger and Tap build
 * colliders and touch sequences. SavedItems reads the stored item string back, so asserts prove a
 * change was written out and not only held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using Spine.Unity;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// A level as a scene holds it: the player (OnCollEnterEvents, motor, PlayerController2D, DragShot,
// the auto-attack circle), the camera (CameraTracksPlayer, Unlockables) and their HUD, started
// after the persistent objects of the start scene.
public class LevelTests
{
    /// <summary>
    /// xUnit makes a new instance for every fact, so this constructor runs before each one.
    /// </summary>
    public LevelTests()
    {
        // Clears Host first, so no fact starts from the scene, input or saved data of the one
        // before.
        Host.Reset();
    }

    /// <summary>
    /// Handles to the level's parts, copied from SingletonRefrencee once the scene has loaded.
    /// Tests use them to reach the player and camera components without searching the scene.
    /// </summary>
    class Level
    {
        public GameObject Player;
        public OnCollEnterEvents Events;
        public PlatformerMotor2D Motor;
        public PlayerController2D Controller;
        public DragShot Shot;
        public SkeletonAnimation Skeleton;
        public AutoAttackTriggerEnter AttackCircle;
        public Camera Cam;
        public CameraTracksPlayer Tracker;
        public Unlockables Tree;

        /// <summary>
        /// Turns a world point at z 0 into screen pixels through the level camera, so taps and
        /// drags land on objects placed by world position. The result follows the camera's current
        /// position, so it must be taken after any wait that moves the camera.
        /// </summary>
        public Vector3 Screen(float x, float y) { return Cam.WorldToScreenPoint(new Vector3(x, y, 0)); }
    }

    // Starts the game's persistent objects, then loads the level `scene` with the saved control
    // scheme; `profile` edits the profile's items first and `extra` adds the test's own objects to
    // the level.
    static Level StartLevel(string scene = "L1", int controls = 1, Action<Dictionary<string, string>> profile = null, Action extra = null)
    {
        // The start loader is built before anything reads DesiPlayerPrefs.Instance. The price,
        // CONTROLS and profile edits below all land before the level scene loads.
        Host.Build(Scenes.StartLoader);
        // Every pack from PROD37 to PROD40 costs 150 coins. The purchase test relies on this: 200
        // coins minus 150 leaves 50, which then cannot buy a second pack.
        foreach (string prod in new[] { "PROD37", "PROD38", "PROD39", "PROD40" })
        {
            DesiPlayerPrefs.Instance.Prices[prod] = "150";
        }
        // The saved control scheme the level starts with. The default 1 is the touch halves; the
        // teleport fact passes 2 for the joystick.
        DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", controls);
        // Lets a fact change P1Items before the level reads them, for example AttackVal "5" or
        // four "3" power-up counts.
        profile?.Invoke(DesiPlayerPrefs.Instance.P1Items);
        Scenes.ControlPrefabs();
        // The builder runs only when LoadScene loads the scene. Scenes.Level builds the level
        // first and extra adds the test's objects after it. Locals that a fact sets inside extra
        // stay null until this point.
        Host.RegisterScene(scene, () =>
        {
            Scenes.Level();
            extra?.Invoke();
        });
        Host.LoadScene(scene);
        // Read after the load, because the first fact shows the level start is what fills these
        // singleton fields.
        SingletonRefrencee s = SingletonRefrencee.Instance;
        return new Level
        {
            Player = s.Player, Events = s.OnCollEnterEvents, Motor = s.PlatformerMotor2D, Controller = s.PlayerController2D,
            Shot = s.Player.GetComponent<DragShot>(), Skeleton = s.SkeletonAnimation, Cam = s.Camera,
            AttackCircle = s.Player.GetComponentInChildren<AutoAttackTriggerEnter>(), Tracker = s.CameraTracksPlayer, Tree = s.Camera.GetComponent<Unlockables>()
        };
    }

    /// <summary>
    /// A named, tagged object with a BoxCollider2D at a world position. The tag (Monster, SEESAW,
    /// Death, PLANK, FENCE, TWIGS...) is what the level code uses to tell these objects apart. The
    /// layer defaults to 0.
    /// </summary>
    static GameObject Body(string name, string tag, Vector3 position, int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>
    /// Sets only position, phase and fingerId. Distinct ids let two fingers be held at once, as in
    /// the steering fact.
    /// </summary>
    static Touch Finger(Vector3 screen, TouchPhase phase, int id = 0)
    {
        return new Touch { position = screen, phase = phase, fingerId = id };
    }

    // A tap as the touch input gives it: down for a frame, up for a frame, then no touch.
    static void Tap(Vector3 screen)
    {
        // Each Touches call replaces the touch list used by the next Step.
        Host.Touches(Finger(screen, TouchPhase.Began));
        Host.Step();
        Host.Touches(Finger(screen, TouchPhase.Ended));
        Host.Step();
        // The final empty list means no finger is left down when the next input starts.
        Host.Touches();
        Host.Step();
    }

    /// <summary>
    /// Loads the P1Items tag back through ES2 as one string. Asserts look for "KEY:value" pieces in
    /// it to confirm the profile reached storage.
    /// </summary>
    static string SavedItems()
    {
        return ES2.Load<string>("01021995.aob?tag=P1Items");
    }

    [Fact]
    public void Level_start_fills_the_singleton_and_its_resets_restore_monsters_seesaws_and_death_colliders()
    {
        // Assigned inside the extra callback, so these stay null until StartLevel has loaded the
        // scene.
        GameObject monster = null, seesaw = null, death = null;
        Level l = StartLevel(extra: () =>
        {
            // The monster's position at load, (5, 0, 0), is the one MonsterPositionReset brings it
            // back to at the end.
            monster = Body("Monster", "Monster", new Vector3(5, 0, 0));
            Scenes.Child(monster.transform, "Body");
            seesaw = Body("SeeSaw", "SEESAW", new Vector3(8, 0, 0));
            // Placed on layer 13. The assert after start expects layer 0, so starting the level
            // moves Death colliders off that layer, and ActivateDeathColliders puts them back on
            // 13.
            death = Body("Pit", "Death", new Vector3(12, -3, 0), 13);
        });

        SingletonRefrencee s = SingletonRefrencee.Instance;
        Assert.Same(l.Player, s.Player);
        Assert.Same(l.Cam, s.Camera);
        Assert.Same(l.Events, s.OnCollEnterEvents);
        Assert.Same(l.Motor, s.PlatformerMotor2D);
        Assert.Same(l.Controller, s.PlayerController2D);
        Assert.Same(l.Tracker, s.CameraTracksPlayer);
        Assert.Same(l.Skeleton, s.SkeletonAnimation);
        Assert.Same(l.AttackCircle, s.AutoAttackTriggerEnter);
        Assert.Equal("L1", s.SceneName);
        // A fresh profile gives AttackVal, JumpVal and DefenceVal 1, and RechargeVal 0.
        Assert.Equal((1, 1, 1, 0), (s.AttackVal, s.JumpVal, s.DefenceVal, s.RechargeVal));
        Assert.True(s.LevelNameGO.activeSelf);
        Assert.Equal(3f, l.Events.EvlelorEnergy);
        Assert.Equal(0.1f, l.Events.EnergyDissipateRate, 4);
        // With JumpVal 1 the motor gets no air jumps. The tree fact shows JumpVal 3 giving 2.
        Assert.Equal(0, l.Motor.numOfAirJumps);
        Assert.Equal(0, death.layer);

        // Moves the monster to (20, 4) and tilts the seesaw 30 degrees, so the resets below have
        // something to undo.
        monster.transform.position = new Vector3(20, 4, 0);
        seesaw.transform.rotation = Quaternion.Euler(0, 0, 30);
        s.ActivateDeathColliders();
        Assert.Equal(13, death.layer);
        s.MonsterPositionReset();
        s.SeeSawRotationReset();
        Assert.Equal(new Vector3(5, 0, 0), monster.transform.position);
        Assert.Equal(0f, seesaw.transform.eulerAngles.z, 3);
        s.DeactivateDeathColliders();
        Assert.Equal(0, death.layer);
    }

    [Fact]
    public void Touch_halves_joystick_axes_and_physical_buttons_steer_the_player_and_jump()
    {
        Level l = StartLevel();
        // One frame lets the level's controllers start before any touch arrives.
        Host.Step();
        // Two points at the same height, one in each half of the screen that the touch scheme
        // splits.
        Vector3 left = new Vector3(400, 300), right = new Vector3(1500, 300);

        // Scheme 1: a finger sliding left on the left half runs left; the right half jumps.
        Host.Touches(Finger(left, TouchPhase.Began));
        Host.Step();
        // Moving 100 pixels left on the left half sets a leftward run. Holding the finger still
        // for 0.5 s keeps it going, carrying the player past x -3.
        Host.Touches(Finger(left - new Vector3(100, 0), TouchPhase.Moved));
        Host.Step();
        Host.Touches(Finger(left - new Vector3(100, 0), TouchPhase.Stationary));
        Host.Run(0.5f);
        Assert.True(l.Player.transform.position.x < -3);
        // Lifting the steering finger stops the run at once: normalizedXMovement returns to 0 on
        // that frame.
        Host.Touches(Finger(left - new Vector3(100, 0), TouchPhase.Ended));
        Host.Step();
        Assert.Equal(0f, l.Motor.normalizedXMovement);
        Host.Touches();
        Host.Step();
        // A jump needs only a Began touch on the right half. Finger id 1 keeps it apart from the
        // steering finger.
        Host.Touches(Finger(right, TouchPhase.Began, 1));
        Host.Step();
        Host.Touches();
        Host.Run(0.1f);
        Assert.True(l.Motor.IsInAir());
        Assert.True(l.Player.transform.position.y > 0.5f);
        // A second of running lets the player land before the next jump starts.
        Host.Run(1);

        // A steering finger put down after the jump finger steers on when the jump finger lifts.
        Host.Touches(Finger(right, TouchPhase.Began, 1));
        Host.Step();
        // Finger 2 starts on the left while finger 1 is still held on the right.
        Host.Touches(Finger(right, TouchPhase.Stationary, 1), Finger(left, TouchPhase.Began, 2));
        Host.Step();
        // Finger 1 lifts in the same frame finger 2 moves 100 pixels left, and the run still reads
        // -1, so steering goes on with finger 2.
        Host.Touches(Finger(right, TouchPhase.Ended, 1), Finger(left - new Vector3(100, 0), TouchPhase.Moved, 2));
        Host.Step();
        Assert.Equal(-1f, l.Motor.normalizedXMovement);
        // Moving back to where finger 2 began gives +1, not 0. The direction follows the latest
        // movement (-100 then +100), not the offset from the start point.
        Host.Touches(Finger(left, TouchPhase.Moved, 2));
        Host.Step();
        Assert.Equal(1f, l.Motor.normalizedXMovement);
        Host.Touches(Finger(left, TouchPhase.Ended, 2));
        Host.Step();
        Assert.Equal(0f, l.Motor.normalizedXMovement);
        Host.Touches();
        Host.Run(1);

        // Scheme 2: the joystick's axes.
        l.Controller.ControlsSwitcher(2);
        float x = l.Player.transform.position.x;
        UltimateJoystick.SetAxes("LR", 1, 0);
        Host.Run(0.5f);
        Assert.True(l.Player.transform.position.x > x + 3);
        UltimateJoystick.SetAxes("LR", 0, 0);
        UltimateJoystick.SetAxes("Jump", 0, 1);
        Host.Run(0.1f);
        Assert.True(l.Motor.IsInAir());
        // Axes are cleared so the joystick does not keep pushing once scheme 3 takes over.
        UltimateJoystick.ResetAxes();
        Host.Run(1);

        // Scheme 3: the physical buttons under the HUD canvas.
        l.Controller.ControlsSwitcher(3);
        // One frame after the switch, before the button canvas is looked up.
        Host.Step();
        // The first child of the controller's Canvas holds the buttons named "L" and "Jump".
        Transform buttons = l.Controller.Canvas.transform.GetChild(0);
        x = l.Player.transform.position.x;
        // PointerDown holds the button: the player runs left for 0.5 s until PointerUp releases
        // it.
        buttons.Find("L").GetComponent<EventTrigger>().Raise(EventTriggerType.PointerDown);
        Host.Run(0.5f);
        Assert.True(l.Player.transform.position.x < x - 3);
        buttons.Find("L").GetComponent<EventTrigger>().Raise(EventTriggerType.PointerUp);
        Host.Step();
        Assert.Equal(0f, l.Motor.normalizedXMovement);
        buttons.Find("Jump").GetComponent<EventTrigger>().Raise(EventTriggerType.PointerDown);
        Host.Run(0.1f);
        Assert.True(l.Motor.IsInAir());
    }

    [Fact]
    public void Taps_spin_planks_and_fences_and_clear_twigs_with_energy()
    {
        GameObject plank = null, fence = null, twigs = null;
        // Scene L2 this time. The twigs record written at the end is named from the scene, L2TWG0.
        Level l = StartLevel("L2", extra: () =>
        {
            plank = Body("Plank", "PLANK", new Vector3(3, 2, 0));
            plank.AddComponent<Rigidbody2D>();
            PlankRotationFix fix = plank.AddComponent<PlankRotationFix>();
            fix.TapGuide = Scenes.Child(plank.transform, "TapGuide");
            // Starts disabled, so the enabled check after the first tap proves the tap turned it
            // on.
            fix.enabled = false;
            fence = Body("Fence", "FENCE", new Vector3(-3, 2, 0));
            fence.AddComponent<Rigidbody2D>();
            twigs = Body("Twigs", "TWIGS", new Vector3(0, 3, 0));
            twigs.AddComponent<Animation>();
            Scenes.Child(twigs.transform, "Twig1");
            Scenes.Child(twigs.transform, "Twig2");
        });
        // Two seconds let the level start before any taps.
        Host.Run(2);

        // A tap on the plank switches PlankRotationFix on and spins the body with negative,
        // clockwise, angular velocity. A tap on the fence spins it the same way.
        Tap(l.Screen(3, 2));
        Assert.True(plank.GetComponent<PlankRotationFix>().enabled);
        Assert.True(plank.GetComponent<Rigidbody2D>().angularVelocity < 0);
        Tap(l.Screen(-3, 2));
        Assert.True(fence.GetComponent<Rigidbody2D>().angularVelocity < 0);
        // A second tap on the plank hides its TapGuide. The wooden sound has played by now through
        // the shared audio source.
        Tap(l.Screen(3, 2));
        Assert.False(plank.GetComponent<PlankRotationFix>().TapGuide.activeSelf);
        Assert.Contains(l.Events.WoodenSFX, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);

        // Without energy the twigs stay and the low-energy feedback plays.
        l.Events.EvlelorEnergy = 0;
        Tap(l.Screen(0, 3));
        Assert.Equal(2, twigs.transform.childCount);
        Assert.Contains("EnergyLow", l.Events.EnergyLowAnim.Played);

        // With energy one tap cuts the twigs, the next clears the pile and records it.
        l.Events.EvlelorEnergy = 3;
        // With 3 energy the first tap removes both twig children and costs some energy. The second
        // removes the pile itself.
        Tap(l.Screen(0, 3));
        Assert.Equal(0, twigs.transform.childCount);
        Assert.True(l.Events.EvlelorEnergy < 3);
        Tap(l.Screen(0, 3));
        // Uses == because Unity's overloaded equality reports a destroyed object as null, while
        // the C# reference itself is not null.
        Assert.True(twigs == null);
        Assert.True(DesiPlayerPrefs.Instance.es2data.TagExists("L2TWG0"));
    }

    [Fact]
    public void Teleport_fades_the_controls_moves_the_player_to_the_tap_and_disengages()
    {
        // Scheme 2, so the joystick's CanvasGroupJoy is the group that teleport fades out.
        Level l = StartLevel(controls: 2);
        // Three seconds let the level start before teleport is engaged.
        Host.Run(3);
        ControlsFadeIn fade = SingletonRefrencee.Instance.ControlsFadeIn;
        CanvasGroup controls = SingletonRefrencee.Instance.CanvasGroupJoy;

        // Half a second after PowerUpTeleport the joystick group is invisible and not
        // interactable, and ControlsFadeIn is off so it cannot bring the group back.
        l.Tracker.PowerUpTeleport();
        Host.Run(0.5f);
        Assert.True(l.Controller.teleportEngagedBool);
        Assert.Equal(0f, controls.alpha);
        Assert.False(controls.interactable);
        Assert.False(fade.enabled);

        // A tap at world (4, 2) moves the player there: after 2 s x is 4 to one decimal and no
        // teleport is in progress.
        Tap(l.Screen(4, 2));
        Host.Run(2);
        Assert.Equal(4f, l.Player.transform.position.x, 1);
        Assert.False(l.Controller.teleportingInProgress);

        // TeleportDisengage is a coroutine, so it only runs when started on a MonoBehaviour. After
        // 0.6 s the controls are back at full alpha and the timer radial is hidden.
        l.Tracker.StartCoroutine(l.Tracker.TeleportDisengage());
        Host.Run(0.6f);
        Assert.False(l.Controller.teleportEngagedBool);
        Assert.Equal(1f, controls.alpha);
        Assert.True(controls.interactable);
        Assert.False(l.Tracker.TimerRadial.activeSelf);

        // After a switch to the buttons, teleport takes the buttons out of play instead.
        l.Controller.ControlsSwitcher(3);
        // With scheme 3 the buttons' CanvasGroup is the one teleport takes out of play.
        CanvasGroup buttons = l.Controller.Canvas.transform.GetChild(0).GetComponent<CanvasGroup>();
        l.Tracker.PowerUpTeleport();
        Host.Run(0.5f);
        Assert.False(buttons.interactable);
    }

    [Fact]
    public void DragShot_launches_the_player_along_the_drag_with_energy_and_shows_low_energy_without()
    {
        Level l = StartLevel();
        Host.Run(2);

        // A finger pulling (1, 2) down-left of the player over six frames, the camera zooming out,
        // shoots it up-right along (1, 2), x scaled by 0.8; the field of view then comes back.
        Vector3 from = l.Screen(0, 0), to = l.Screen(-1, -2);
        // The pointer position is set before each message, because OnMouseDown, OnMouseDrag and
        // OnMouseUp are sent to the player directly and read the current mouse.
        Host.Mouse(from);
        l.Player.SendMessage("OnMouseDown");
        Assert.True(SingletonRefrencee.Instance.Paused);
        // Six drag frames, each at i/6 of the way, so frame 6 reaches the end point exactly. While
        // aiming the game is paused and the camera zooms out past 40.
        for (int i = 1; i <= 6; i++)
        {
            Host.Mouse(Vector3.Lerp(from, to, i / 6f));
            l.Player.SendMessage("OnMouseDrag");
            Host.Step();
        }
        Assert.True(l.Cam.fieldOfView > 40);
        l.Player.SendMessage("OnMouseUp");
        // A shot with energy costs 0.4: 3 becomes 2.6.
        Assert.Equal(2.6f, l.Events.EvlelorEnergy, 2);
        // The drag goes (-1, -2) from the player, and the launch goes the other way with x scaled
        // by 0.8. That gives y/x = 2 / (1 × 0.8) = 2.5.
        Assert.Equal(2.5f, l.Motor._velocity.y / l.Motor._velocity.x, 0.1f);
        Assert.True(l.Motor._velocity.y > 10);
        Host.Run(0.2f);
        Assert.True(l.Player.transform.position.x > 0.5f);
        Assert.True(l.Player.transform.position.y > 1);
        Host.Run(2);
        // Two seconds after the shot the field of view is back at 36.
        Assert.Equal(36f, l.Cam.fieldOfView);

        // With no energy the same drag plays "EnergyLow", and after 0.3 s the player has not moved
        // in x.
        l.Events.EvlelorEnergy = 0;
        Vector3 start = l.Player.transform.position;
        Host.Mouse(l.Screen(start.x, start.y));
        l.Player.SendMessage("OnMouseDown");
        Host.Mouse(l.Screen(start.x - 1, start.y - 2));
        l.Player.SendMessage("OnMouseDrag");
        l.Player.SendMessage("OnMouseUp");
        Host.Run(0.3f);
        Assert.Contains("EnergyLow", l.Events.EnergyLowAnim.Played);
        Assert.Equal(start.x, l.Player.transform.position.x, 2);
    }

    [Fact]
    public void Camera_follows_the_player_within_the_level_bounds()
    {
        Level l = StartLevel();
        // The player is placed directly at x 10, and after 4 s the camera has caught up to within
        // one decimal.
        l.Player.transform.position = new Vector3(10, 0, 0);
        Host.Run(4);
        Assert.Equal(10f, l.Cam.transform.position.x, 1);

        // L1 ends on the left at -21.03: the camera stops there.
        l.Player.transform.position = new Vector3(-40, 0, 0);
        // At x -40 the camera stops at L1's left bound, -21.03.
        Host.Run(4);
        Assert.Equal(-21.03f, l.Cam.transform.position.x, 1);
    }

    [Fact]
    public void Pause_stops_time_after_the_menu_shows_resume_restores_it_and_help_opens_the_mail()
    {
        Level l = StartLevel();
        Host.Run(1);

        l.Tracker.Pause();
        // After 0.3 s the pause menu shows and Paused is set, but time still runs at 1. It stops,
        // at scale 0, only by 0.4 s.
        Host.Run(0.3f);
        Assert.True(l.Tracker.PAUSEMENU.activeSelf);
        Assert.True(SingletonRefrencee.Instance.Paused);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(0.1f);
        Assert.Equal(0f, Time.timeScale);

        // Resume sets the time scale to 1.04, not 1, and clears Paused at once. The menu is gone a
        // second later.
        l.Tracker.Resume();
        Assert.Equal(1.04f, Time.timeScale);
        Assert.False(SingletonRefrencee.Instance.Paused);
        Host.Run(1);
        Assert.False(l.Tracker.PAUSEMENU.activeSelf);

        // A resume before time has stopped keeps the game running.
        l.Tracker.Pause();
        Host.Run(0.1f);
        l.Tracker.Resume();
        Host.Run(1);
        Assert.Equal(1.04f, Time.timeScale);
        Assert.False(SingletonRefrencee.Instance.Paused);
        Assert.False(l.Tracker.PAUSEMENU.activeSelf);

        // Help's alert answered with its "send e-mail" button opens the mail; its other button does not.
        l.Tracker.Help();
        // Help by itself opens no URL.
        Assert.Empty(Application.OpenedURLs);
        EtceteraAndroidManager.StandInAnswer(true);
        l.Tracker.Help();
        EtceteraAndroidManager.StandInAnswer(false);
        // Single passes only if the true answer led to exactly one mailto URL and the false answer
        // added none.
        Assert.Single(Application.OpenedURLs, u => u.StartsWith("mailto:"));
    }

    [Fact]
    public void Each_power_up_spends_one_and_does_its_effect()
    {
        // Three of each power-up, so every count after one use reads "2".
        Level l = StartLevel(profile: items =>
        {
            foreach (string p in new[] { "POWER1", "POWER2", "POWER3", "POWER4" })
            {
                items[p] = "3";
            }
        });
        Host.Run(2);
        Dictionary<string, string> items = DesiPlayerPrefs.Instance.P1Items;
        ES2Data data = DesiPlayerPrefs.Instance.es2data;

        // Checkpoints: the second placement takes slot 2; one too close to another is refused.
        l.Tracker.POWERINPUT(1);
        // The first checkpoint goes at the spawn point, x 0. The player then moves to x 5 for the
        // second.
        Host.Run(0.5f);
        l.Player.transform.position = new Vector3(5, 0, 0);
        Host.Run(0.5f);
        l.Tracker.POWERINPUT(1);
        Host.Run(0.5f);
        // Two placements: 3 - 2 = 1 left. NoOCCpL1 counts 2 checkpoints, and each one's x is
        // stored under a key made from the scene name and slot: 0 in slot 1, 5 in slot 2.
        Assert.Equal("1", items["POWER1"]);
        Assert.Equal(2, data.Load<int>("NoOCCpL1"));
        Assert.Equal(0f, data.Load<float>("L1CUS1cpx"));
        Assert.Equal(5f, data.Load<float>("L1CUS2cpx"));
        Assert.Equal(2, l.Events.PositionOfAllCheckpoints.Count);
        Assert.Contains("POWER1:1", SavedItems());
        // A third checkpoint at x 5 is too close to slot 2. It is refused, costs nothing, and
        // shows TOOCLOSESmudge.
        l.Tracker.POWERINPUT(1);
        Assert.Equal("1", items["POWER1"]);
        Assert.True(l.Tracker.TOOCLOSESmudge.activeSelf);

        // Revitalize refills energy and health.
        l.Events.EvlelorEnergy = 1;
        l.Events.EvlelorHealth = 1;
        l.Tracker.POWERINPUT(2);
        Host.Run(1.5f);
        Assert.Equal("2", items["POWER2"]);
        Assert.Equal(3, l.Events.EvlelorHealth);
        Assert.True(l.Events.EvlelorEnergy >= 3);
        Assert.True(l.Tracker.RevitalizeGO.activeSelf);

        // Teleport engages teleport mode.
        l.Tracker.POWERINPUT(3);
        // One frame is enough for teleport mode to engage.
        Host.Step();
        Assert.Equal("2", items["POWER3"]);
        Assert.True(l.Controller.teleportEngagedBool);

        // Auto-attack widens the attack circle and attaches the sparks to the player.
        l.Tracker.POWERINPUT(4);
        Assert.Equal("2", items["POWER4"]);
        Assert.Equal(14f, l.AttackCircle.GetComponent<CircleCollider2D>().radius);
        Assert.Same(l.Player.transform, l.Tracker.AutoAttackChingaari.transform.parent);
        Assert.True(l.Tracker.AutoAttackChingaari.activeSelf);
        // Checks the saved file, not only the dictionary: POWER2 was written as 2.
        Assert.Contains("POWER2:2", SavedItems());
    }

    [Fact]
    public void Without_power_ups_the_tray_shows_and_BuyPowerUps_pays_with_coins_or_opens_the_coin_store()
    {
        Level l = StartLevel();
        Host.Run(1);
        Dictionary<string, string> items = DesiPlayerPrefs.Instance.P1Items;

        // With no POWER2 the call is refused and the get-more tray opens instead.
        l.Tracker.POWERINPUT(2);
        Assert.True(l.Tracker.GetMorePowerUps.gameObject.activeSelf);
        Assert.Equal("0", items["POWER2"]);

        // 200 coins buy a 150-coin pack of five.
        l.Tracker.BuyPowerUps("PROD38");
        Host.Run(0.5f);
        Assert.Equal("5", items["POWER2"]);
        Assert.Equal("50", items["EvlelorCoins"]);
        Assert.Contains("EvlelorCoins:50", SavedItems());
        Assert.Contains("POWER2:5", SavedItems());

        // 50 coins do not: the real-money coin store opens with the store's prices.
        l.Tracker.BuyPowerUps("PROD39");
        Assert.Equal("0", items["POWER3"]);
        Assert.True(l.Tracker.PurchaseEvlelorCoinsAnim.gameObject.activeSelf);
        Assert.Contains("ShowBuyPOWERUPS", l.Tracker.PurchaseEvlelorCoinsAnim.Played);
        Assert.Equal("-", l.Tracker.PricesFetchCoins[0].text);
    }

    [Fact]
    public void Coin_packs_go_through_the_store_and_credit_coins_only_when_paid()
    {
        Level l = StartLevel();
        Host.Run(1);
        Dictionary<string, string> items = DesiPlayerPrefs.Instance.P1Items;

        // An unpaid store attempt leaves the coins at 200 and shows the cannot-contact-server
        // message.
        l.Tracker.CoinPurchaserLevels(1);
        Assert.Equal("200", items["EvlelorCoins"]);
        Assert.True(l.Tracker.CannotContactServerAnim.gameObject.activeSelf);

        StandInStore.SetPaid(true);
        l.Tracker.CoinPurchaserLevels(2);
        // Once paid, pack 2 adds 2500: 200 + 2500 = 2700. The total is saved and shown in
        // CoinsText1.
        Assert.Equal("2700", items["EvlelorCoins"]);
        Assert.Contains("EvlelorCoins:2700", SavedItems());
        Assert.Equal("2700", l.Tracker.CoinsText1.text);
        // Both attempts reached the store, the failed one included. This shows index 1 asks for
        // EvlelorCoins1000 and index 2 for EvlelorCoins2500.
        Assert.Equal(new[] { Purchaser.EvlelorCoins1000, Purchaser.EvlelorCoins2500 }, StandInStore.Attempts);
    }

    [Fact]
    public void Skill_tree_collider_starts_the_guide_and_Dil_opens_and_closes_the_tree()
    {
        GameObject zone = null;
        Level l = StartLevel(extra: () =>
        {
            zone = Body("SkillTreeZone", "SKILLTREECOLLIDER", new Vector3(6, 0, 0));
            zone.AddComponent<SkillTreeCollider>();
        });
        Host.Run(1);
        GameObject guide = l.Events.SkillTreeCanvasAnim.gameObject;

        // Closed to anything but the player's layer 9.
        l.Tracker.DilClick();
        Assert.False(l.Tracker.treeShow);
        // A crate on layer 0 entering the zone does not start the guide. The player's collider
        // does.
        zone.SendMessage("OnTriggerEnter2D", Body("Crate", "Untagged", new Vector3(6, 0, 0)).GetComponent<BoxCollider2D>());
        Assert.False(guide.activeSelf);
        zone.SendMessage("OnTriggerEnter2D", l.Player.GetComponent<BoxCollider2D>());
        Assert.True(guide.activeSelf);

        // The next DilClick opens the tree and pauses the game. It fires "SkillTreeOpen" on
        // DilAnim and "2" on the guide's animator.
        l.Tracker.DilClick();
        Assert.True(l.Tracker.treeShow);
        Assert.True(SingletonRefrencee.Instance.Paused);
        Assert.True(l.Tracker.SkillTree.activeSelf);
        Assert.Contains("SkillTreeOpen", l.Tracker.DilAnim.Triggers);
        Assert.Contains("2", l.Events.SkillTreeCanvasAnim.Triggers);
        Host.Run(0.5f);

        // The guide lets the tree close once it has reached its step 6.
        l.Events.SkillTreeCanvasAnim.Play("6");
        l.Tracker.DilClick();
        Assert.True(l.Events.TreeGuideDone);
        Assert.False(SingletonRefrencee.Instance.Paused);
        Host.Run(1.5f);
        Assert.False(l.Tracker.treeShow);
        Assert.False(l.Tracker.SkillTree.activeSelf);
        Assert.True(guide == null);
    }

    [Fact]
    public void SkillClick_shows_a_skill_and_MasterSkill_buys_it_with_points_after_the_previous_level()
    {
        Level l = StartLevel(profile: items => items["SkillPoints"] = "350");
        Host.Run(1);
        // Expected texts come from the same LanguageManager lookup the UI uses, so the asserts
        // hold in any language.
        string Text(string key) => LanguageManager.Instance.LMan.getString(key);

        l.Tree.SkillClick("TwoJump");
        Assert.True(l.Tree.SkillTreeWindowOpen);
        Assert.Equal(Text("R2H"), l.Tree.HeadingText.text);
        Assert.Equal(Text("SKILLMASTER"), l.Tree.MasterText.text);
        Assert.Contains("SkillInfoUI", l.Tree.SkillInfoUIAnim.Played);

        // Three jumps need two first.
        l.Tree.SkillClick("ThreeJump");
        l.Tree.MasterSkill();
        Assert.Equal(1, SingletonRefrencee.Instance.JumpVal);
        Assert.Equal(Text("MASTERPREV"), l.Tree.REQNOTMET.text);
        Assert.Contains("SkillInfoUI", l.Tree.SkillLessSkillAnim.Played);

        l.Tree.SkillClick("TwoJump");
        l.Tree.MasterSkill();
        l.Tree.SkillClick("ThreeJump");
        l.Tree.MasterSkill();
        // Both jumps bought: JumpVal 3 gives 2 air jumps, and the points fall from 350 to 130, a
        // cost of 220 for the two.
        Assert.Equal(3, SingletonRefrencee.Instance.JumpVal);
        Assert.Equal(2, l.Motor.numOfAirJumps);
        Assert.Equal(130, l.Events.SkillPoints);
        Assert.Equal(Text("SKILLMASTERED"), l.Tree.MasterText.text);
        Assert.True(l.Tree.R3.transform.GetChild(1).gameObject.activeSelf);
        // The tree's state is stored under the QGTree tag.
        Assert.True(ES2.Exists("P1.aob?tag=QGTree"));

        // The attractor, from another branch, through the tree's buttons: the star grabber's circle
        // opens and the file keeps both branches.
        l.Tree.LL1Skill.GetComponent<Button>().Click();
        l.Tree.MasterText.GetComponent<Button>().Click();
        Assert.Equal(3f, l.Tree.StarGrabberScript.GrabCircle.radius);
        Assert.True(l.Tree.StarGrabberScript.GrabCircle.enabled);
        Assert.Contains("JumpVal:3", SavedItems());
        Assert.Contains("AttractorVal:1", SavedItems());
        Assert.Contains("SkillPoints:30", SavedItems());

        // 30 points do not buy a 200-point skill.
        l.Tree.SkillClick("TwoDamage");
        l.Tree.MasterSkill();
        Assert.Equal(1, SingletonRefrencee.Instance.AttackVal);
        Assert.Contains("SkillInfoUI", l.Tree.SkillLessPointsAnim.Played);

        // A new launch has both.
        Host.Reset(Application.persistentDataPath);
        Host.Build(Scenes.StartLoader);
        Assert.Equal(("3", "1"), (DesiPlayerPrefs.Instance.P1Items["JumpVal"], DesiPlayerPrefs.Instance.P1Items["AttractorVal"]));
    }

    [Fact]
    public void The_vector_jump_bought_in_the_tree_shows_its_tutorial_when_the_tree_closes()
    {
        // Teleport is open once the third mini level has its medal.
        Level l = StartLevel(profile: items => { items["SkillPoints"] = "500"; DesiPlayerPrefs.Instance.es2data.Add("MINIL3MEDAL", 1); });
        Host.Run(1);
        // Marks the guide as done and started, so the first DilClick opens the tree without going
        // through the guide.
        l.Events.TreeGuideDone = l.Events.QGTreeStarted = true;
        l.Tracker.DilClick();
        Host.Run(0.5f);
        // Buying C1 and then closing the tree shows the vector jump tutorial. CloseVectTut ends
        // with "VectorTutOut" and clears VectorTUT.
        l.Tree.C1Skill.GetComponent<Button>().Click();
        l.Tree.MasterText.GetComponent<Button>().Click();
        l.Tracker.DilClick();
        Assert.True(l.Tracker.VectorTUTGO.activeSelf);
        l.Tracker.CloseVectTut();
        Assert.Equal("VectorTutOut", l.Tracker.VectorTUTGO.GetComponent<Animation>().Played.Last());
        Assert.False(l.Tracker.VectorTUT);
    }

    [Fact]
    public void A_profile_with_every_skill_level_loads_the_level_with_the_whole_tree_lit()
    {
        var max = new Dictionary<string, string> { ["JumpVal"] = "3", ["VectorJumpVal"] = "1", ["AttackVal"] = "5", ["DefenceVal"] = "3", ["RechargeVal"] = "3", ["AttractorVal"] = "2" };
        Level l = StartLevel(profile: items => { foreach (var skill in max) items[skill.Key] = skill.Value; });
        // A second is enough for the level to load a maxed profile without logging errors.
        Host.Run(1.1f);
        Assert.Empty(Debug.Errors);
        // AttackVal 5 shows as "x5".
        Assert.Equal("x5", l.Events.BonusTextMultiplier.text);
        // A node counts as lit when its second child is active.
        Assert.All(new[] { l.Tree.R3, l.Tree.C1, l.Tree.L5, l.Tree.LL2, l.Tree.LC3, l.Tree.RR3 }, node => Assert.True(node.transform.GetChild(1).gameObject.activeSelf));
        // AttractorVal 2 gives a grab radius of 6, against 3 at level 1.
        Assert.Equal(6f, l.Tree.StarGrabberScript.GrabCircle.radius);
        Assert.True(l.Tree.ShotArea.activeSelf);
    }

    [Fact]
    public void Attack_and_auto_attack_hit_the_first_monster_in_the_circle_till_the_bee_and_the_treant_die_and_without_energy_the_player_only_flinches()
    {
        Level l = StartLevel(profile: items => items["AttackVal"] = "5");
        Host.Run(1);
        BeeDamage bee = UnityEngine.Object.FindObjectOfType<BeeDamage>();
        TreantMovement treant = UnityEngine.Object.FindObjectOfType<TreantMovement>();
        // The bee enters the circle first, so it is the first monster each attack hits.
        l.AttackCircle.SendMessage("OnTriggerEnter2D", bee.GetComponent<CircleCollider2D>());
        l.AttackCircle.SendMessage("OnTriggerEnter2D", treant.GetComponent<CircleCollider2D>());

        // The attack button: the first monster loses 1 + AttackVal, and crystals spray.
        l.Tracker.DilClicker();
        Assert.Equal((8, 80), (bee.health, treant.health));
        Assert.Equal(2.9f, l.Events.EvlelorEnergy, 2);
        Assert.Equal("Jump landing", l.Skeleton.state.GetCurrent(0).Animation.Name);
        Host.Run(0.3f);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MonsterCrystalTorque>());

        // Auto-attack strikes at once and every 0.5 s until stopped: the bee dies.
        l.Tracker.PowerUpAutoAttack();
        Host.Run(0.6f);
        l.AttackCircle.AutoAttackStopper();
        Host.Run(0.3f);
        Assert.True(bee.isDed);
        Assert.False(bee.MonsterBee.activeSelf);
        Assert.Equal(80, treant.health);

        // The treant is next: 14 blows kill it.
        for (int i = 0; i < 14; i++)
        {
            l.Tracker.DilClicker();
            Host.Run(0.15f);
        }
        Assert.True(treant.isDed);
        Assert.Equal(2, l.Events.MonsterKills);
        Assert.Equal("Treant Guard", l.Events.MONSTERNAMETxt.text);
        // 2.7 s after the kills, both monsters are inactive.
        Host.Run(2.7f);
        Assert.False(bee.gameObject.activeSelf || treant.gameObject.activeInHierarchy);

        // With no energy an attack plays "EnergyLow", the player stays in "Jump landing", and no
        // errors are logged.
        l.Events.EvlelorEnergy = 0;
        l.Tracker.DilClicker();
        Assert.Contains("EnergyLow", l.Events.EnergyLowAnim.Played);
        Assert.Equal("Jump landing", l.Skeleton.state.GetCurrent(0).Animation.Name);
        Assert.Empty(Debug.Errors);
    }
}
