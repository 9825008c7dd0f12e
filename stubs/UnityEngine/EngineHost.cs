// Not the engine's API: the small class that does the engine host's part for the example and the
// tests. It keeps the world (objects, scenes, coroutines, Invokes), boots the game (calls its
// [RuntimeInitializeOnLoadMethod] methods) and runs frames with a given deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int waitFrame;
            public double waitUntil;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<int, AsyncOperation>> loads = new List<KeyValuePair<int, AsyncOperation>>();
        static readonly HashSet<long> touching = new HashSet<long>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static int activeScene = -1;
        internal static bool inFrame;

        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static readonly List<string> GuiLabels = new List<string>();

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Forget(go);
            objects.Clear();
            routines.Clear();
            invocations.Clear();
            destroys.Clear();
            loads.Clear();
            touching.Clear();
            pressed.Clear();
            Input.down.Clear();
            GuiLabels.Clear();
            sceneNames.Clear();
            activeScene = -1;
            inFrame = false;
            Time.now = Time.real = 0;
            Time.delta = 0f;
            Time.frames = 0;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Analytics.Analytics.Events.Clear();
            Application.ClearLogHandlers();
            SceneManager.ClearHandlers();
            Platform = RuntimePlatform.LinuxPlayer;
        }

        public static void SetScenes(params string[] names)
        {
            sceneNames.Clear();
            sceneNames.AddRange(names);
            activeScene = names.Length > 0 ? 0 : -1;
        }

        public static void Boot(Assembly game)
        {
            foreach (Type type in game.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                        method.Invoke(null, null);
        }

        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            double end = Time.real + seconds - 1e-6;
            while (Time.real < end) Frame(deltaTime);
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            Time.frames++;
            // Real time moves by the given deltaTime here, not by the wall clock as in the engine.
            Time.real += deltaTime;
            Time.delta = deltaTime * Time.timeScale;
            Time.now += Time.delta;
            Input.down.Clear();
            Input.down.UnionWith(pressed);
            pressed.Clear();

            RunStarts();
            RunTriggers();
            Broadcast("Update");
            RunRoutines();
            RunInvokes();
            Broadcast("LateUpdate");
            GuiLabels.Clear();
            // Called once a frame here; the engine calls OnGUI several times a frame, once for
            // each GUI event such as layout and repaint.
            Broadcast("OnGUI");

            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].Value > Time.now) continue;
                Object target = destroys[i].Key;
                destroys.RemoveAt(i--);
                DestroyNow(target);
            }
            inFrame = false;
            for (int i = 0; i < loads.Count; i++)
            {
                var load = loads[i];
                if (load.Value != null && load.Value.requestFrame >= Time.frames) continue;
                loads.RemoveAt(i--);
                LoadNow(load.Key);
                if (load.Value != null) load.Value.isDone = true;
            }
        }

        // ---- world ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Objects() { return objects.Where(go => !go.destroyed).ToArray(); }

        internal static IEnumerable<Collider> Colliders()
        {
            return Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static void RefreshActivation(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform) RefreshActivation(child.gameObject);
        }

        // Awake on first activation, then OnEnable/OnDisable as the component goes live or not.
        internal static void RefreshComponent(Component c)
        {
            if (c.destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            var mb = c as MonoBehaviour;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (mb != null) Call(mb, "Awake");
            }
            bool shouldLive = active && (!(c is Behaviour b) || b.enabledFlag);
            if (shouldLive == c.live || c.destroyed) return;
            c.live = shouldLive;
            if (mb != null) Call(mb, shouldLive ? "OnEnable" : "OnDisable");
            if (mb != null && !active) routines.RemoveAll(r => r.owner == mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null) destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.Detach();
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (target is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else target.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && c.live) Call(mb, "OnDisable");
            if (mb != null && c.awoken) Call(mb, "OnDestroy");
            c.live = false;
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == mb);
            invocations.RemoveAll(i => i.owner == mb);
        }

        static void Forget(GameObject go)
        {
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---- scenes ----

        internal static Scene SceneAt(int index)
        {
            return new Scene { name = index >= 0 && index < sceneNames.Count ? sceneNames[index] : string.Empty, buildIndex = index };
        }

        internal static void RequestLoad(int index, AsyncOperation operation)
        {
            loads.Add(new KeyValuePair<int, AsyncOperation>(index, operation));
        }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in Objects())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            activeScene = index;
            SceneManager.RaiseLoaded(SceneAt(index));
        }

        // ---- frame steps ----

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Behaviours().Where(mb => mb.live && !mb.started).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.live || mb.started) continue;
                    mb.started = true;
                    if (Invoke(mb, "Start") is IEnumerator routine) StartRoutine(mb, routine);
                }
            }
        }

        /// <summary>
        /// Runs once a frame, before Update, with no Rigidbody needed; the engine tests triggers on
        /// its fixed physics step and needs a Rigidbody on one side. Only OnTriggerEnter is sent,
        /// never OnTriggerStay or OnTriggerExit.
        /// </summary>
        static void RunTriggers()
        {
            Collider[] colliders = Colliders().ToArray();
            var now = new HashSet<long>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Physics.Overlaps(a, b)) continue;
                    long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    SendTrigger(a.gameObject, b);
                    SendTrigger(b.gameObject, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void SendTrigger(GameObject go, Collider other)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.live) Call(mb, "OnTriggerEnter", other);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.live && mb.started) Call(mb, message);
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                // A routine waits a frame, or for its WaitForSeconds in scaled time.
                if (routines.Contains(r) && Time.frames > r.waitFrame && Time.now >= r.waitUntil) Step(r);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invocations.OrderBy(i => i.due).ToArray())
            {
                if (i.due > Time.now + 1e-6 || !invocations.Remove(i)) continue;
                Invoke(i.owner, i.methodName);
            }
        }

        // ---- coroutines and Invoke ----

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return;
            }
            var r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool moved;
            try { moved = r.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); moved = false; }
            if (!moved)
            {
                routines.Remove(r);
                return;
            }
            r.waitFrame = Time.frames;
            // Any yielded value other than WaitForSeconds waits one frame, so a yielded
            // AsyncOperation is not held until it is done, as it is in the engine.
            r.waitUntil = r.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invocations.Add(new Invocation { owner = owner, methodName = methodName, due = Time.now + time });
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int arguments)
        {
            string key = type.FullName + ":" + name + ":" + arguments;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            methods[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            if (Find(target.GetType(), name, args.Length) == null) return false;
            Invoke(target, name, args);
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
