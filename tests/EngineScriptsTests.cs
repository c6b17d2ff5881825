/*
 * Drives single engine scripts through Host, which resets the shared world, builds objects
 * (Host.Build), advances frames (Host.Step, Host.Run) and feeds screen size and touches. Each test
 * builds its objects, steps the loop, then reads back positions, texture offsets, played
 * animations, drawn GUI items, Java calls or logged errors. Make and MainCamera are the shared
 * builders, and the constructor resets Host so no test sees objects or time left by another. The
 * assembly attribute runs the tests one at a time, because they share static state such as
 * Time.timeScale, PlayerPrefs, Debug.Errors and Host itself.
 */
using System.IO;
using System.Linq;
using ProgressBar.Utils;
using StandIn;
using UltimateJoystickExample.ThirdPerson;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts that need only the engine, each run by the world's frame loop as a scene would run it.
public class EngineScriptsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every one of them.
    /// </summary>
    public EngineScriptsTests() { Host.Reset(); }

    /// <summary>
    /// Builds one object with the component inside Host.Build, the way the tests build their
    /// scenes, and passes the component out through the captured local; the position defaults to
    /// the origin.
    /// </summary>
    static T Make<T>(string name = "Object", Vector3 position = default) where T : Component
    {
        T c = null;
        Host.Build(() =>
        {
            var go = new GameObject(name);
            go.transform.position = position;
            c = go.AddComponent<T>();
        });
        return c;
    }

    static Camera MainCamera(Vector3 position)
    {
        // The MainCamera tag is what Camera.main looks up, so scripts that work from the main
        // camera find this one.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    [Fact]
    public void Cameras_follow_their_targets()
    {
        var target = new GameObject("Target").transform;
        target.position = new Vector3(3, 4, 5);
        CameraFollow follow = null;
        FollowXCamera followX = null;
        Host.Build(() =>
        {
            follow = new GameObject("Cam").AddComponent<CameraFollow>();
            follow.target = target;
            var x = new GameObject("CamX");
            x.transform.position = new Vector3(0, 2, -10);
            followX = x.AddComponent<FollowXCamera>();
            followX.followWhat = target;
        });
        // One step is enough: the follower takes the target's x and y with a z of -0.01, while the
        // X follower keeps its own y 2 and z -10 and ends at x 3.79 for a target at x 3.
        Host.Step();
        Assert.Equal(new Vector3(3, 4, -0.01f), follow.transform.position);
        Assert.Equal(new Vector3(3.79f, 2, -10), followX.transform.position);
    }

    [Fact]
    public void Billboard_copies_the_camera_rotation()
    {
        // The camera is rotated before the board exists; one step later the board's angles match
        // the camera's.
        MainCamera(Vector3.zero).transform.rotation = Quaternion.Euler(10, 20, 30);
        var board = Make<BillBoard>();
        Host.Step();
        Assert.Equal(Quaternion.Euler(10, 20, 30).eulerAngles, board.transform.eulerAngles);
    }

    [Fact]
    public void Stars_container_is_pinned_below_the_top_left_corner_and_zoom_scales_with_the_camera()
    {
        // With a 1920 by 1080 screen and orthographic size 5, the left edge is at x -5·1920/1080 ≈
        // -8.889. Pixel row 1030 of 1080 maps to y (1030/1080·2−1)·5 ≈ 4.537, 50 pixels below the
        // top. A z of -9.7 lies 0.3 in front of the camera at -10.
        Host.Screen(1920, 1080);
        var cam = MainCamera(new Vector3(0, 0, -10));
        cam.orthographicSize = 5;
        var stars = Make<UIStarsContainer>();
        var zoom = Make<FixCameraZoom>();
        zoom.width = 2; zoom.height = 3;
        Host.Step();
        Vector3 p = stars.transform.position;
        Assert.Equal(-5f * 1920 / 1080, p.x, 3);
        Assert.Equal((1030f / 1080 * 2 - 1) * 5, p.y, 3);
        Assert.Equal(-9.7f, p.z, 3);
        // The scale is width and height times the orthographic size: 2·5 = 10 and 3·5 = 15, and
        // after the size drops to 2 it becomes 4 and 6, with z kept at 1.
        Assert.Equal(new Vector3(10, 15, 1), zoom.transform.localScale);
        cam.orthographicSize = 2;
        Host.Step();
        Assert.Equal(new Vector3(4, 6, 1), zoom.transform.localScale);
    }

    [Fact]
    public void Scrolling_textures_offset_from_time()
    {
        Renderer tiles = null, fall = null, wave = null;
        Host.Build(() =>
        {
            tiles = new GameObject("Tiles").AddComponent<MeshRenderer>(); tiles.gameObject.AddComponent<TILESCROLL>();
            fall = new GameObject("Fall").AddComponent<MeshRenderer>(); fall.gameObject.AddComponent<Waterfall>();
            wave = new GameObject("Wave").AddComponent<MeshRenderer>(); wave.gameObject.AddComponent<WaterSinWave>().phase = 0.5f;
        });
        // After the run the tiles and the waterfall both reach an offset of 1.8 on their own axes,
        // and the wave, given phase 0.5, reaches 2.3, which is 0.5 above them.
        Host.Run(10f, 0.1f);
        Assert.Equal(1.8f, tiles.materials[0].mainTextureOffset.x, 3);
        Assert.Equal(1.8f, fall.materials[0].mainTextureOffset.y, 3);
        Assert.Equal(2.3f, wave.materials[0].mainTextureOffset.x, 3);
    }

    [Fact]
    public void Particles_simulate_unscaled_only_when_paused_and_follow_visibility()
    {
        var ps = Make<ParticleSystem>();
        ps.gameObject.AddComponent<UnscaledTimeParticle>();
        ps.gameObject.AddComponent<OnAllParticles>();
        // At time scale 1 the unscaled script leaves the simulation alone; only once timeScale is
        // 0 does a 0.1-second step advance SimulatedTime by 0.1.
        Host.Step();
        Assert.Equal(0f, ps.SimulatedTime);
        Time.timeScale = 0f;
        Host.Step(0.1f);
        Assert.Equal(0.1f, ps.SimulatedTime, 4);

        // The visibility messages pause the system when it leaves view and play it again when it
        // comes back.
        ps.gameObject.SendMessage("OnBecameInvisible");
        Assert.True(ps.isPaused);
        ps.gameObject.SendMessage("OnBecameVisible");
        Assert.True(ps.isPlaying);
    }

    [Fact]
    public void Tap_guide_exits_once_tapped()
    {
        var guide = Make<TapGuideScript>();
        var box = guide.gameObject.AddComponent<BoxCollider2D>();
        var anim = guide.gameObject.AddComponent<Animation>();
        // OnMouseUp is sent directly. The tap turns the collider off, so the guide cannot be
        // tapped twice, and it starts TapGuidesExit.
        guide.gameObject.SendMessage("OnMouseUp");
        Assert.False(box.enabled);
        Assert.True(anim.IsPlaying("TapGuidesExit"));
    }

    [Fact]
    public void Text_deactivater_hides_its_object_and_removes_itself()
    {
        var d = Make<TextDeactivater>();
        // After one step the object is inactive and the component has been destroyed, which the
        // engine's overloaded == null reports for a destroyed component.
        Host.Step();
        Assert.False(d.gameObject.activeSelf);
        Assert.True(d == null);
    }

    [Fact]
    public void Only_the_first_analytics_keeper_survives_scene_loads()
    {
        // The static i is cleared first, so a keeper left over from another test is not taken as
        // the first one.
        DontDestroyGAv4.i = null;
        var first = Make<DontDestroyGAv4>();
        // The first keeper outlives the scene load; a later copy is destroyed on its next step,
        // and i still points at the first.
        Host.LoadScene("Next");
        Assert.True(first != null);
        var copy = Make<DontDestroyGAv4>();
        Host.Step();
        Assert.True(copy == null);
        Assert.Same(first, DontDestroyGAv4.i);
    }

    [Fact]
    public void Butterfly_plays_a_random_movement_and_repeats()
    {
        var anim = Make<Animation>();
        Host.Build(() => anim.gameObject.AddComponent<ButterflyMovement>());
        // Adding the component plays one of ButterflyMovement1 to ButterflyMovement6 at once, and
        // a second movement has played by 2.05 seconds.
        Assert.Single(anim.Played);
        Assert.Matches("^ButterflyMovement[1-6]$", anim.Played[0]);
        Host.Run(2.05f);
        Assert.Equal(2, anim.Played.Count);

        var delayed = Make<Animation>();
        ButterflyMovement b = null;
        // With delay set, nothing plays until DesiStart; after it, one movement has played by 9.9
        // seconds and a second by 10.1.
        Host.Build(() => { b = delayed.gameObject.AddComponent<ButterflyMovement>(); b.delay = true; });
        Assert.Empty(delayed.Played);
        b.DesiStart();
        Host.Run(9.9f);
        Assert.Single(delayed.Played);
        Host.Run(0.2f);
        Assert.Equal(2, delayed.Played.Count);
    }

    [Fact]
    public void Broken_grass_steps_toward_its_target_only_near_the_camera()
    {
        MainCamera(new Vector3(0, 0, -10));
        var target = new GameObject("T").transform;
        target.position = new Vector3(1, 1, 0);
        BrokenGrass near = null;
        Host.Build(() => { near = new GameObject("Grass").AddComponent<BrokenGrass>(); near.target = target; });
        // One step puts the near grass on the target at (1, 1, 0). After 0.31 seconds its y has
        // risen above 1 but stays below 1.3, and after 0.3 more it is higher still.
        Host.Step();
        Assert.Equal(new Vector3(1, 1, 0), near.transform.position);
        Host.Run(0.31f);
        float y = near.transform.position.y;
        Assert.True(y > 1f && y < 1.3f);
        Host.Run(0.3f);
        Assert.True(near.transform.position.y > y);

        // A target at x 10 is far from the camera at the origin, so even after a whole second the
        // grass still sits exactly on the target.
        target.position = new Vector3(10, 1, 0);
        BrokenGrass far = null;
        Host.Build(() => { far = new GameObject("Far").AddComponent<BrokenGrass>(); far.target = target; });
        Host.Run(1f);
        Assert.Equal(new Vector3(10, 1, 0), far.transform.position);
    }

    [Fact]
    public void Floater_pushes_up_only_below_the_water_line()
    {
        Rigidbody2D body = null;
        Floater f = null;
        Host.Build(() =>
        {
            var go = new GameObject("Duck");
            go.transform.position = new Vector3(0, 0.5f, 0);
            body = go.AddComponent<Rigidbody2D>();
            f = go.AddComponent<Floater>();
            f.floatHeight = 2; f.buyoantAction = false;
        });
        // At y 0.5 under a float height of 2 the factor is 1.5, and one 0.02-second step gives the
        // body an upward velocity.
        Host.Step(0.02f);
        Assert.Equal(1.5f, f.ForceFactor, 3);
        Assert.True(body.velocity.y > 0);

        // Away from x 0 the lift still acts above the body and does not turn it.
        body.transform.position = new Vector3(3, 0.5f, 0);
        Host.Step(0.02f);
        Assert.Equal(0f, body.angularVelocity);

        // At y 5, above the float height, no lift acts, so a body stopped by hand keeps zero
        // velocity.
        body.velocity = Vector2.zero;
        body.transform.position = new Vector3(0, 5, 0);
        Host.Step(0.02f);
        Assert.Equal(Vector2.zero, body.velocity);

        var other = new GameObject("Other") { layer = 16 };
        other.AddComponent<Rigidbody2D>();
        // A collision with a body on layer 16 sets that body's mass to 0.1.
        f.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.AddComponent<BoxCollider2D>()));
        Assert.Equal(0.1f, other.GetComponent<Rigidbody2D>().mass);
    }

    [Fact]
    public void Example_makes_own_copies_of_every_other_mesh_and_material()
    {
        var mesh = new Mesh();
        // Three filters share one mesh. Only the first and third get their own copies, while the
        // second keeps both the shared mesh and its renderer's material.
        var filters = Enumerable.Range(0, 3).Select(i => new GameObject("M" + i).AddComponent<MeshFilter>()).ToArray();
        foreach (var f in filters) f.sharedMesh = mesh;
        var renderers = filters.Select(f => f.gameObject.AddComponent<MeshRenderer>()).ToArray();
        var material = renderers[1].sharedMaterial;
        Make<Example>();
        Assert.NotSame(mesh, filters[0].sharedMesh);
        Assert.Same(mesh, filters[1].sharedMesh);
        Assert.NotSame(mesh, filters[2].sharedMesh);
        Assert.Same(material, renderers[1].sharedMaterial);
    }

    [Fact]
    public void Screenshot_movie_uses_a_fresh_folder_and_numbers_its_shots()
    {
        // These named objects exist before the recorder is built, and building it removes Dil, as
        // the Find check shows.
        foreach (string n in new[] { "Dil", "PauseButtonIMAGE", "arrow" }) new GameObject(n);
        string folder = Path.Combine(Application.persistentDataPath, "Movie");
        // The folder already exists, so shots go to the same path with 1 appended. After two steps
        // the capture rate is 30, the frame time is 1/30, and the last shot is numbered 0002.
        Directory.CreateDirectory(folder);
        Host.Build(() => new GameObject("Rec").AddComponent<ScreenShotMovie>().folder = folder);
        Assert.Null(GameObject.Find("Dil"));
        Host.Step();
        Host.Step();
        Assert.True(Directory.Exists(folder + "1"));
        Assert.Equal(30, Time.captureFramerate);
        Assert.Equal(1f / 30, Time.deltaTime, 5);
        Assert.Equal(folder + "1/shot 0002.png", Application.Screenshots.Last());
    }

    [Fact]
    public void First_touch_drag_scrolls_the_view()
    {
        Make<TouchScroll>();
        // A first touch moved 30 up scrolls the view to (0, 30). The next step has no touches, so
        // the drawn position is the one the drag left.
        Host.Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, 30), deltaTime = Host.Frame });
        Host.Step();
        Host.Touches();
        Host.Step();
        Assert.Equal("ScrollView (0.0, 30.0)", GUI.Drawn.Last(d => d.StartsWith("ScrollView")));
        Assert.Contains("Box xxxx_19", GUI.Drawn);

        // The 560-tall content in its 150-tall view scrolls no further than 0..410.
        foreach (float drag in new[] { -45f, 1000f })
        {
            Host.Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, drag), deltaTime = Host.Frame });
            Host.Step();
            // Starting from 30, a drag of −45 would pass the top and is held at 0, while a drag of
            // 1000 is held at 410.
            Assert.Equal(drag < 0 ? "ScrollView (0.0, 0.0)" : "ScrollView (0.0, 410.0)", GUI.Drawn.Last(d => d.StartsWith("ScrollView")));
        }
    }

    // The home screen's rewarded videos when Unity Ads is not ready or fails: AdMob's video stands in
    // while it has loaded; once it fails to load, the server message shows instead.
    [Fact]
    public void Rewarded_videos_fall_back_to_AdMob_then_to_the_server_message()
    {
        // The player is marked as signed in, and the 10-second run lets the intro end so the home
        // screen exists.
        PlayerPrefs.SetInt("LoggedIn", 1);
        Scenes.Start();
        Host.Run(10f);
        HomeScreenFuel home = DesiPlayerPrefs.Instance.HomeScreenFuel;
        Advertisement.StandInReady = false;
        RewardBasedVideoAd.StandInLoads = false;
        // With Unity Ads not ready, the first call plays AdMob's loaded video and adds 10 coins to
        // the starting 200.
        Host.Do(home.ShowRewardedAdforTENEvlelorCoins);
        Assert.Equal("210", DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        Assert.False(home.CANNOTCONTACT.activeSelf);

        // The second call finds no AdMob video and shows CANNOTCONTACT. With Unity Ads ready but
        // failing, neither the 210 coins nor the 50 gems change, and each failed show logs one
        // error.
        Host.Do(home.ShowRewardedAdforTENEvlelorCoins);
        Assert.True(home.CANNOTCONTACT.activeSelf);
        Advertisement.StandInReady = true;
        Advertisement.StandInResult = ShowResult.Failed;
        Host.Do(home.ShowRewardedAdforTENEvlelorCoins);
        Host.Do(home.ShowRewardedAdforGems);
        Assert.Equal(("210", "50"), (DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"], DesiPlayerPrefs.Instance.P1Items["Gems"]));
        Assert.Equal(2, Debug.Errors.Count(e => e.Contains("The ad failed to be shown.")));
    }

    [Fact]
    public void Toast_is_made_and_shown_on_the_ui_thread()
    {
        // The expected Java calls wrap the message in a Java string, pass it to Toast.makeText, go
        // through runOnUiThread and end with show().
        ShowToastUnityAndroid.ShowToast("Hello");
        var calls = AndroidJavaObject.Calls;
        Assert.Contains(calls, c => c.Contains("runOnUiThread"));
        Assert.Contains(calls, c => c.StartsWith("android.widget.Toast.makeText("));
        Assert.Contains("new java.lang.String(Hello)", calls);
        Assert.EndsWith(".show()", calls.Last());
    }

    [Fact]
    public void Snap_image_weights_are_reapplied_on_enable()
    {
        var animator = Make<Animator>();
        ScrollSnapImageAnimFix fix = null;
        Host.Build(() =>
        {
            fix = animator.gameObject.AddComponent<ScrollSnapImageAnimFix>();
            fix.thisAnimator = animator; fix.brownWt = 0.3f; fix.coloredWt = 0.7f;
        });
        // The weights are wiped before the toggle, so the values read back can only come from the
        // enable handler: brownWt on layer 1 and coloredWt on layer 2.
        animator.LayerWeights.Clear();
        animator.gameObject.SetActive(false);
        animator.gameObject.SetActive(true);
        Assert.Equal(0.3f, animator.GetLayerWeight(1));
        Assert.Equal(0.7f, animator.GetLayerWeight(2));
    }

    [Fact]
    public void Progress_value_gives_fraction_and_percent()
    {
        var v = new ProgressValue(0, 1);
        // 0.456 of the range 0 to 1: Normalized stays 0.456, the percent is cut down to 45 rather
        // than rounded to 46, and AsInt is 0.
        v.Set(0.456f);
        Assert.Equal(0.456f, v.Normalized, 5);
        Assert.Equal(45f, v.PercentAsInt);
        Assert.Equal(0, v.AsInt);
    }

    [Fact]
    public void Non_drawing_graphic_requests_no_rebuild()
    {
        // Changing the color and marking everything dirty still ask for no rebuild.
        var g = Make<NonDrawingGraphic>();
        g.color = Color.red;
        g.SetAllDirty();
        Assert.Equal(0, g.RebuildRequests);
    }

    /// <summary>
    /// Exposes the rig's protected m_Cam and m_Pivot so the test can check them.
    /// </summary>
    class Rig : PivotBasedCameraRig { public Transform Cam => m_Cam; public Transform Pivot => m_Pivot; }

    [Fact]
    public void Camera_rig_finds_its_camera_and_pivot()
    {
        Rig rig = null;
        Transform pivot = null;
        Camera cam = null;
        // The camera is nested under Pivot, which is nested under the rig; that is the layout the
        // rig resolves when it is built.
        Host.Build(() =>
        {
            rig = new GameObject("Rig").AddComponent<Rig>();
            pivot = new GameObject("Pivot").transform;
            pivot.SetParent(rig.transform);
            cam = new GameObject("Cam").AddComponent<Camera>();
            cam.transform.SetParent(pivot);
        });
        Assert.Same(cam.transform, rig.Cam);
        Assert.Same(pivot, rig.Pivot);
    }

    [Fact]
    public void Lang_loads_a_language_in_any_case_and_logs_missing_keys()
    {
        // The language name has spaces around it and still loads. A missing key gives an empty
        // string and logs an error that names the key.
        var lang = new Lang(" English ");
        Assert.NotEqual("", lang.getString("L1"));
        Assert.NotEqual("", lang.getString("CHAP18"));
        Assert.Equal("", lang.getString("NOSUCHKEY"));
        Assert.Contains(Debug.Errors, e => e.Contains("NOSUCHKEY"));
    }
}
