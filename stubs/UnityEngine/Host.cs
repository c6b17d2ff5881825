// Stand-in for the Unity engine: StandIn.Host, the one class the example and the tests use to play the engine's part:
// reset the world, register scene builders and prefabs, step frames, set input, the screen and the web root.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        public const float Frame = 1f / 60f;

        // A fresh world; dataPath is the persistent data folder (a new temp folder when null).
        public static void Reset(string dataPath = null)
        {
            World.ClaimMainThread();
            World.Clear();
            SceneManager.Reset();
            Resources.prefabs.Clear();
            Time.Reset();
            Input.Reset();
            Debug.Logs.Clear(); Debug.Errors.Clear();
            Application.OpenedURLs.Clear(); Application.Screenshots.Clear();
            AndroidJavaObject.Calls.Clear();
            GUI.Drawn.Clear();
            Camera.ResetAll();
            UnityEngine.EventSystems.EventSystem.pointerOverUI = false;
            Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("standin").FullName;
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Reload();
            UnityEngine.Screen.width = 1920; UnityEngine.Screen.height = 1080;
            Application.version = "1.0";
            WWW.root = null;
            // The services' stand-ins start afresh too.
            Firebase.Auth.FirebaseAuth.StandInReset(); Firebase.Database.FirebaseDatabase.StandInReset();
            Firebase.Analytics.FirebaseAnalytics.StandInReset(); Firebase.Invites.FirebaseInvites.StandInReset();
            GooglePlayGames.PlayGamesPlatform.StandInReset(); UnityEngine.Advertisements.Advertisement.StandInReset();
            GoogleMobileAds.Api.RewardBasedVideoAd.StandInReset(); UnityEngine.Purchasing.StandInStore.StandInReset();
            Prime31.FacebookManager.StandInReset(); Prime31.FacebookAndroid.StandInReset();
            Prime31.TwitterManager.StandInReset(); Prime31.TwitterAndroid.StandInReset();
            Prime31.EtceteraAndroidManager.StandInReset(); UltimateJoystick.ResetAxes();
        }

        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        // Objects made inside build get Awake/OnEnable once it returns, with their fields already set, as in a loaded scene.
        public static void Build(Action build) { World.Build(build); }

        // A prefab: an asset outside the scene, handed out by Resources.Load(path) and copied by Instantiate.
        public static GameObject Prefab(string path, Action<GameObject> fill)
        {
            var go = new GameObject(Path.GetFileName(path ?? "Prefab")) { isAsset = true };
            fill?.Invoke(go);
            if (path != null) Resources.prefabs[path] = go;
            return go;
        }

        // Loads a scene now, as SceneManager.LoadScene followed by one frame.
        public static void LoadScene(string name) { SceneManager.LoadScene(name); Step(); }

        public static void Step(float dt = Frame)
        {
            World.ClaimMainThread();
            World.OnMainThread(() =>
            {
                SceneManager.LoadPending();
                World.Frame(dt);
                Input.EndFrame();
            });
        }

        // Runs a call on the main thread as the engine would during a frame (a click, a callback); what it posts to the
        // main thread runs before it returns.
        public static void Do(Action action) { World.ClaimMainThread(); World.OnMainThread(action); }

        public static void Run(float seconds, float dt = Frame)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        public static void Screen(int width, int height) { UnityEngine.Screen.width = width; UnityEngine.Screen.height = height; }
        public static void WebRoot(string folder) { WWW.root = folder; }
        // The folder where the game's server (the Firebase accounts and database) keeps its data; Reset keeps it in memory.
        public static void ServerData(string folder) { Firebase.Auth.FirebaseAuth.StandInFolder(folder); Firebase.Database.FirebaseDatabase.StandInFolder(folder); }
        public static void Version(string version) { Application.version = version; }
        public static void PointerOverUI(bool over) { UnityEngine.EventSystems.EventSystem.pointerOverUI = over; }

        public static void Mouse(Vector3 position) { Input.mousePosition = position; }
        // As on a phone, the first touch moves the mouse position too.
        public static void Touches(params Touch[] touches) { Input.touchList = touches; if (touches.Length > 0) Input.mousePosition = touches[0].position; }
        public static void Key(KeyCode key, bool pressed)
        {
            if (pressed && Input.held.Add(key)) Input.down.Add(key);
            if (!pressed) Input.held.Remove(key);
        }
        // A key pressed for one frame.
        public static void Press(KeyCode key) { Key(key, true); Step(); Key(key, false); }
    }
}
