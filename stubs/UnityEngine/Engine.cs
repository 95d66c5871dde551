// Stand-in for the Unity player loop (no engine here). Host-side: RegisterScene, Step, Reset and Quit are what the
// host (the example, the tests) calls; the rest sends the messages, runs coroutines, Invoke, the fixed step,
// tweens and animators in Unity's order, destroys at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives each frame from Step in this order: a scene requested through RequestScene is swapped
    /// in first, then Start runs for newly live scripts. Next come as many fixed steps as the
    /// scaled time has accumulated, then Update, due Invoke calls, coroutines resumed in the phase
    /// their yield named, tweens, animators and audio. LateUpdate follows, and the queued and timed
    /// destroys run last. Scripts join the shared behaviours list when Wake sends Awake. Each
    /// message goes through Send, which finds the method by reflection through a per-type cache and
    /// logs the exceptions scripts throw into Errors.
    /// </summary>
    public static class Engine
    {
        internal class SceneData
        {
            public int buildIndex;
            public string name;
        }

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        static int pendingScene = -1;
        static float fixedAccumulator;

        internal static SceneData ActiveScene = new SceneData { buildIndex = -1, name = "" };
        internal static readonly SceneData DontDestroyScene = new SceneData { buildIndex = -1, name = "DontDestroyOnLoad" };
        internal static SceneData BuildingScene;

        /// <summary>Exceptions the game's scripts threw, as Unity's console would show them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static int frameCount { get; private set; }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = Tuple.Create(name, build);
        }

        internal static void RequestScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not registered.");
                return;
            }
            pendingScene = buildIndex;
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, Tuple<string, Action>> pair in scenes)
            {
                if (pair.Value.Item1 == name)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        internal static SceneManagement.Scene CurrentScene
        {
            get { return new SceneManagement.Scene(ActiveScene.buildIndex, ActiveScene.name); }
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == ActiveScene)
                {
                    DestroyNow(go);
                }
            }
            ActiveScene = new SceneData { buildIndex = index, name = scenes[index].Item1 };
            BuildingScene = ActiveScene;
            try
            {
                scenes[index].Item2();
            }
            finally
            {
                BuildingScene = null;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == ActiveScene)
                {
                    Activate(go);
                }
            }
            SceneManagement.SceneManager.RaiseSceneLoaded(CurrentScene);
        }

        /// <summary>Host-side: runs one frame of dt seconds (real time; Time.timeScale scales the game's time).</summary>
        public static void Step(float dt)
        {
            if (pendingScene >= 0)
            {
                LoadPendingScene();
            }
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.time += Time.frameDelta;
            Time.unscaledTime += dt;
            CallStarts();
            fixedAccumulator += Time.frameDelta;
            // Unlike Unity, which clamps a frame's time to Time.maximumDeltaTime and with it the
            // catch-up fixed steps, this loop has no cap. Step(1f) at timeScale 1 and
            // fixedDeltaTime 0.02 runs about 50 FixedUpdate and Simulate calls in that one frame,
            // and deltaTime reads 1 in Update.
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunCoroutines(typeof(WaitForFixedUpdate));
            }
            CallStarts();
            Broadcast("Update");
            RunInvocations();
            RunCoroutines(null);
            DG.Tweening.DOTween.ManualUpdate(Time.frameDelta, dt);
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is Animator a && a.isActiveAndEnabled && a.go.InScene)
                {
                    a.Advance(Time.frameDelta);
                }
                else if (b is AudioSource s && s.go.InScene)
                {
                    s.Advance(dt);
                }
            }
            Broadcast("LateUpdate");
            RunCoroutines(typeof(WaitForEndOfFrame));
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].Key <= Time.time)
                {
                    destroyQueue.Add(timedDestroys[i].Value);
                    timedDestroys.RemoveAt(i);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Host-side: steps frames of dt until seconds of game time pass or until stops says so.</summary>
        public static void Run(float seconds, float dt, Func<bool> stop = null)
        {
            float end = Time.time + seconds;
            int guard = 0;
            while (Time.time < end - 1e-5f && (stop == null || !stop()))
            {
                Step(dt);
                if (Time.timeScale == 0f && ++guard > seconds / dt)
                {
                    break;
                }
            }
        }

        /// <summary>Host-side: the application quits: OnApplicationQuit to every script, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", false);
            PlayerPrefs.Save();
        }

        /// <summary>Host-side: everything is destroyed and the clock restarts, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            scenes.Clear();
            Errors.Clear();
            pendingScene = -1;
            fixedAccumulator = 0f;
            frameCount = 0;
            ActiveScene = new SceneData { buildIndex = -1, name = "" };
            Time.Reset();
            Application.platform = RuntimePlatform.Android;
            Input.SetTouches();
            Physics2D.ResetLayers();
            PlayerPrefs.Reload();
            DG.Tweening.DOTween.KillAll();
            SceneManagement.SceneManager.ClearHandlers();
        }

        /// <summary>A new component; a script with no parameterless constructor is made as Unity's serializer makes it.</summary>
        internal static Component Create(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type t = type.BaseType;
            while (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                t = t.BaseType;
            }
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
            return (Component)c;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene)
                {
                    yield return go;
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo> table))
            {
                table = new Dictionary<string, MethodInfo>();
                methodCache[type] = table;
            }
            if (!table.TryGetValue(name, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                        {
                            m = candidate;
                            break;
                        }
                    }
                }
                table[name] = m;
            }
            return m;
        }

        internal static void Send(Behaviour b, string message, object arg = null)
        {
            MethodInfo m = b is MonoBehaviour ? FindMethod(b.GetType(), message) : null;
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine)
                {
                    StartCoroutine((MonoBehaviour)b, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void Broadcast(string message, bool liveOnly = true)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b is MonoBehaviour && (!liveOnly || (b.enabled && b.started && b.go.Live)))
                {
                    Send(b, message);
                }
            }
        }

        static void CallStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.started && !b.destroyed && b.enabled && b.go.Live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.destroyed && !b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
                if (b.enabled && !b.destroyed && b.go.Live)
                {
                    Enable(b);
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (BuildingScene != null || !go.Live)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.Live)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awoken)
                    {
                        Wake(b);
                    }
                    else if (b.enabled)
                    {
                        Enable(b);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.Live)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && !b.destroyed)
                {
                    if (b.enabled)
                    {
                        Disable(b);
                    }
                    if (b is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, r => true);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void Enable(Behaviour b)
        {
            (b as Animator)?.Rebind();
            Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            Send(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.Live)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                DestroyNow(((Transform)obj).gameObject);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.go.Live)
                {
                    Disable(b);
                }
                Finish(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Finish(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Finish(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                behaviours.Remove(b);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, r => true);
                    invocations.RemoveAll(i => i.target == mb);
                }
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.Live)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == owner && match(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    if (c.stack.Count > 0)
                    {
                        c.stack.Pop();
                    }
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is WaitUntil wu && Check(wu.predicate))
                {
                    continue;
                }
                c.wait = y;
                c.frame = frameCount;
                if (y is WaitForSeconds ws)
                {
                    c.until = Time.time + ws.seconds;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    c.until = Time.unscaledTime + wr.seconds;
                }
                return;
            }
        }

        static void RunCoroutines(Type phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                object w = c.wait;
                bool ready;
                if (phase != null)
                {
                    ready = w != null && w.GetType() == phase;
                }
                else if (w == null)
                {
                    ready = c.frame < frameCount;
                }
                else if (w is WaitForSeconds)
                {
                    ready = Time.time >= c.until - 1e-6f;
                }
                else if (w is WaitForSecondsRealtime)
                {
                    ready = Time.unscaledTime >= c.until - 1e-6f;
                }
                else if (w is WaitUntil wu)
                {
                    ready = Check(wu.predicate);
                }
                else if (w is Coroutine other)
                {
                    ready = other.done;
                }
                else
                {
                    ready = !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame) && c.frame < frameCount;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        static bool Check(Func<bool> predicate)
        {
            try
            {
                return predicate();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time)
        {
            invocations.Add(new Invocation { target = target, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invocations.Exists(i => i.target == target && i.method == method);
        }

        static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.time <= Time.time + 1e-6f && invocations.Remove(i) && !i.target.destroyed)
                {
                    MethodInfo m = FindMethod(i.target.GetType(), i.method);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                        continue;
                    }
                    try
                    {
                        m.Invoke(i.target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
