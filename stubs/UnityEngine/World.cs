// Stand-in for the Unity engine (UnityEngine): the world behind the object model: lifecycle callbacks,
// destruction at the end of the frame, Instantiate as a copy of the object tree, and the frame loop that StandIn.Host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class World
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static readonly List<GameObject> pendingWake = new List<GameObject>();

        internal static void Clear()
        {
            foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            all.Clear(); toDestroy.Clear(); pendingWake.Clear(); building = 0;
            Coroutines.Clear();
        }

        internal static void Register(GameObject g) { all.Add(g); if (building > 0) pendingWake.Add(g); }
        internal static IEnumerable<GameObject> Live() { return all.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToArray(); }
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            var live = Live().Where(g => g.activeInHierarchy).ToArray();
            if (type == typeof(GameObject)) return live;
            return live.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        // Objects made inside Build get Awake and OnEnable together once it returns, as a loaded scene does.
        internal static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                {
                    var woken = pendingWake.ToArray();
                    pendingWake.Clear();
                    foreach (GameObject g in woken) WakeObject(g);
                }
            }
        }

        static void WakeObject(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (!mb.destroyed && mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            if (building > 0) { if (!pendingWake.Contains(c.gameObject)) pendingWake.Add(c.gameObject); return; }
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static IEnumerable<GameObject> ActiveTree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
                if (c.gameObject.activeSelf) foreach (GameObject d in ActiveTree(c.gameObject)) yield return d;
        }

        internal static void HierarchyActiveChanged(GameObject g, bool active)
        {
            foreach (GameObject o in ActiveTree(g).ToArray())
                foreach (var mb in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active) { if (building > 0) { if (!pendingWake.Contains(o)) pendingWake.Add(o); } else Wake(mb); }
                    else { Disable(mb); Coroutines.Stop(mb, c => true); }
                }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || building > 0 || !mb.gameObject.activeInHierarchy) return;
            if (value) Wake(mb); else Disable(mb);
        }

        internal static void Destroy(Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void ProcessDestroys()
        {
            var due = toDestroy.Where(p => p.Value <= Time.time).ToArray();
            foreach (var p in due) { toDestroy.Remove(p); if (!p.Key.destroyed) DestroyNow(p.Key); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                var tree = g.transform.AllInTree().Select(t => t.gameObject).ToArray();
                foreach (GameObject o in tree) foreach (var mb in o.components.OfType<MonoBehaviour>().ToArray()) { Disable(mb); Coroutines.Stop(mb, c => true); }
                foreach (GameObject o in tree) foreach (var mb in o.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Call(mb, "OnDestroy");
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject o in tree) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; all.Remove(o); }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    Disable(mb); Coroutines.Stop(mb, x => true);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Instantiate: copies the object tree and its components' fields; references inside the tree point at the copy.
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CopyTree(src, map);
                clone.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                if (parent != null) clone.transform.SetParent(parent, false);
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfValue = src.activeSelfValue;
            if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
            CopyFields(src.transform, g.transform, src.transform.GetType(), null);
            map[src] = g; map[src.transform] = g.transform;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(g);
                g.components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        /// <summary>
        /// Every instance field is copied, private ones included, from the type up to
        /// MonoBehaviour. Unity's Instantiate copies only serialized fields and leaves the others
        /// at their initial values. Unity also gives fields of [Serializable] classes new
        /// instances, whereas Remap here leaves both objects sharing one instance.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Transform) && f.Name != "localPosition" && f.Name != "localRotation" && f.Name != "localScale") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map != null && map.TryGetValue(value, out object mapped)) return mapped;
            // All listeners are copied, including those added with AddListener at run time, and
            // they still target the original's objects. In Unity the copy gets only the persistent
            // listeners saved with the object.
            if (value is UnityEngine.Events.UnityEvent e) return e.Copy();
            if (value is Array a && !(value is string))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            Run(mb, m, null);
        }

        // SendMessage and Invoke: calls the method by name whatever its access; false when there is none.
        internal static bool Invoke(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            Run(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // The engine's main thread: the thread the host steps frames on. As in Unity, engine calls from any other thread
        // throw, a continuation chained with no scheduler runs on the thread pool, and what is posted to the main
        // thread's synchronization context (TaskScheduler.FromCurrentSynchronizationContext()) runs later in the frame.
        sealed class MainThread : SynchronizationContext
        {
            readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();
            public override void Post(SendOrPostCallback d, object state) { lock (posted) posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state)); }
            internal void Run()
            {
                while (true)
                {
                    KeyValuePair<SendOrPostCallback, object> next;
                    lock (posted) { if (posted.Count == 0) return; next = posted.Dequeue(); }
                    next.Key(next.Value);
                }
            }
        }
        static readonly MainThread mainThread = new MainThread();
        static int mainThreadId;

        internal static void ClaimMainThread() { mainThreadId = Environment.CurrentManagedThreadId; }
        internal static void MainThreadOnly(string member)
        {
            if (Environment.CurrentManagedThreadId != mainThreadId) throw new InvalidOperationException(member + " can only be called from the main thread.");
        }

        internal static void OnMainThread(Action action)
        {
            if (SynchronizationContext.Current == mainThread) { action(); return; }
            SynchronizationContext before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(mainThread);
            try { action(); mainThread.Run(); }
            finally { SynchronizationContext.SetSynchronizationContext(before); }
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (var mb in Behaviours()) if (mb.enabled && !mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            // There is no cap like Unity's Time.maximumDeltaTime, so one long dt runs every fixed
            // step that fits in it. The small tolerance lets a step that falls due almost exactly
            // at Time.time run despite float rounding.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                foreach (var mb in Behaviours()) if (mb.enabled && mb.started && !mb.destroyed) Call(mb, "FixedUpdate");
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.EndFixed();
            }
            foreach (var mb in Behaviours()) if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            mainThread.Run();
            foreach (var mb in Behaviours()) if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");
            // OnGUI runs once per frame here. Unity calls it once for each GUI event, which means
            // at least a layout pass and a repaint pass each frame.
            foreach (var mb in Behaviours()) if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnGUI");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
        }

        internal static void DestroyScene()
        {
            foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(g);
        }
    }
}
