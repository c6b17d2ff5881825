// Stand-in for the Unity engine (UnityEngine.SceneManagement and UnityEngine.Events): scenes load at the next frame
// from the builders StandIn.Host registers; UnityEvent is a working listener list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction l in listeners.ToArray()) l(); }
        // Instantiate gives a copy its own event, with the listeners the original had (as saved in the scene).
        internal UnityEvent Copy() { var copy = (UnityEvent)Activator.CreateInstance(GetType(), true); copy.listeners.AddRange(listeners); return copy; }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene("", 0);
        static string pending;
        static int loads;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void Reset() { builders.Clear(); active = new Scene("", 0); pending = null; sceneLoaded = null; sceneUnloaded = null; loads = 0; }

        // At the start of a frame: the old scene's objects go (all but DontDestroyOnLoad), the builder makes the new one.
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Scene old = active;
            World.DestroyScene();
            sceneUnloaded?.Invoke(old);
            active = new Scene(name, ++loads);
            if (builders.TryGetValue(name, out Action build)) World.Build(build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
