// Stand-in for the Unity engine: the player loop. Engine is the stand-in's own hook for the Player
// (no such class in Unity): settings, scene registration, Step (one frame), placeholders, Reset.
// Time follows the loop's clock; coroutines, Invoke, Destroy and level loads run inside Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- settings
        /// <summary>The data folder Resources, AssetBundle and Application.dataPath read (the repo's data/).</summary>
        public static string DataPath = "data";
        /// <summary>The folder of Application.persistentDataPath and the PlayerPrefs file.</summary>
        public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent");

        /// <summary>Set by Application.Quit; the Player ends its loop when it sees it.</summary>
        public static bool QuitRequested;

        /// <summary>
        /// Component classes that a placeholder does not make blank when asked for: the game adds them itself to an
        /// object that has none (the Player names them).
        /// </summary>
        public static readonly HashSet<Type> AddedByTheGame = new HashSet<Type>();

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static int pendingLevel = -1;
        static AsyncOperation pendingLevelOperation;

        internal static int loadedLevel;
        internal static float time;
        internal static float deltaTime;
        // Unity's default Time.fixedDeltaTime.
        internal const float FIXED_DELTA_TIME = 0.02f;
        internal static float fixedTime;
        internal static bool inFixedStep;
        internal static int frameCount;

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        /// <summary>Registers how scene index is built (Application.LoadLevel(index) calls build after clearing the scene).</summary>
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Loads scene index at once, as the first scene of the game.</summary>
        public static void LoadScene(int index) { DoLoadLevel(index); }

        /// <summary>A blank placeholder GameObject: GetComponent adds what is missing, Find makes children.</summary>
        public static GameObject MakePlaceholder(string name) {
            GameObject go = new GameObject(name);
            go.m_Placeholder = true;
            return go;
        }

        /// <summary>Makes GetKeyDown/GetKey true for key in the next frame and GetKeyUp in the one after.</summary>
        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        /// <summary>Clears every object, scene, coroutine, timer, queued key and the clock, and forgets the PlayerPrefs
        /// read so far (they are read again from PersistentDataPath).</summary>
        public static void Reset() {
            foreach (GameObject go in objects.ToArray()) {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            pendingLevel = -1;
            pendingLevelOperation = null;
            loadedLevel = 0;
            time = deltaTime = fixedTime = 0f;
            frameCount = 0;
            QuitRequested = false;
            Input.Reset();
            Animation.Forget();
            PlayerPrefs.Forget();
        }

        /// <summary>Runs one frame of deltaSeconds: input, Start, FixedUpdate, Update, invokes, coroutines, animations, LateUpdate,
        /// destroys, then a pending level load.</summary>
        public static void Step(float deltaSeconds) {
            frameCount++;
            deltaTime = deltaSeconds;
            time += deltaTime;
            Input.NextFrame();

            foreach (MonoBehaviour mb in behaviours.ToArray()) {
                if (!mb.m_Started && mb.m_Awoken && Runs(mb)) {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            // The fixed steps the frame passed, each a FixedUpdate with the fixed clock (Time.time and
            // Time.deltaTime read it meanwhile).
            while (fixedTime + FIXED_DELTA_TIME <= time) {
                // Every fixed step the frame passed runs, however large deltaSeconds is, so a
                // one-second Step gives roughly 50 FixedUpdate rounds; Unity stops catching up at
                // Time.maximumDeltaTime, a third of a second by default.
                fixedTime += FIXED_DELTA_TIME;
                inFixedStep = true;
                try {
                    foreach (MonoBehaviour mb in behaviours.ToArray()) {
                        if (mb.m_Started && Runs(mb)) Call(mb, "FixedUpdate");
                    }
                } finally {
                    inFixedStep = false;
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) {
                if (mb.m_Started && Runs(mb)) Call(mb, "Update");
            }
            RunInvokes();
            RunCoroutines();
            Animation.SampleAll();
            foreach (MonoBehaviour mb in behaviours.ToArray()) {
                if (mb.m_Started && Runs(mb)) Call(mb, "LateUpdate");
            }
            RunDestroys();
            if (pendingLevel >= 0) {
                int level = pendingLevel;
                AsyncOperation op = pendingLevelOperation;
                pendingLevel = -1;
                pendingLevelOperation = null;
                DoLoadLevel(level);
                // An async load reports progress 0 and isDone false until the end of the Step that
                // loads the level, then both jump to done at once; Unity reports intermediate
                // progress while it loads.
                if (op != null) { op.m_Progress = 1f; op.m_IsDone = true; }
            }
        }

        static bool Runs(MonoBehaviour mb) {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
        }

        // ---- objects
        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> LiveObjects() {
            List<GameObject> live = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects) {
                if (!go.m_Destroyed) live.Add(go);
            }
            return live;
        }

        internal static Type FindType(string name) {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
                Type t;
                try {
                    t = a.GetType(name);
                    if (t == null) {
                        foreach (Type candidate in a.GetTypes()) {
                            if (candidate.Name == name) { t = candidate; break; }
                        }
                    }
                } catch (ReflectionTypeLoadException) {
                    continue;
                }
                if (t != null) return t;
            }
            return null;
        }

        internal static Component AddComponent(GameObject go, Type type) {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
                Debug.LogError("AddComponent: " + type + " is not a component that can be added");
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            // Only the first type a RequireComponent names is read, and it is added only when
            // IsMakeable allows it; Unity adds every type the attribute names, up to three.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                Type t = req.m_Type0;
                if (t != null && go.FindComponent(t) == null && GameObject.IsMakeable(t)) AddComponent(go, t);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            // On a placeholder object the new component's public and [SerializeField]
            // engine-object fields are filled with blank children, which Unity's AddComponent
            // never does.
            if (go.m_Placeholder && fillDepth < 2) {
                fillDepth++;
                try {
                    FillPlaceholderFields(c);
                } finally {
                    fillDepth--;
                }
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.m_IsAsset) {
                behaviours.Add(mb);
                if (go.activeInHierarchy) {
                    Awake(mb);
                    if (mb.m_Enabled && !mb.m_Destroyed) Enable(mb);
                }
            }
            return c;
        }

        // Public and [SerializeField] fields of engine-object types get blank placeholder children
        // (GameObject, Transform, any component type), an array of them that the code sizes gets one in each
        // empty slot, and an unset array gets PLACEHOLDER_ARRAY_LENGTH such children, as a prefab's wired list would (as long as the longest
        // list a screen indexes: a stage of the chapter list, PopBattleChapterList's CHAPTERITEM_*, has 24
        // parts); lists stay as they are. Components made for those fields get theirs filled too, two levels down at most.
        [ThreadStatic] static int fillDepth;

        const int PLACEHOLDER_ARRAY_LENGTH = 24;

        internal static object MakePlaceholderValue(string name, Type ft, Component c) {
            GameObject child = GameObject.MakePlaceholderChild(name, c.transform);
            if (ft == typeof(GameObject)) return child;
            if (ft == typeof(Transform)) return child.transform;
            return AddComponent(child, ft);
        }

        internal static bool IsPlaceholderType(Type ft) {
            return ft == typeof(GameObject) || ft == typeof(Transform) || GameObject.IsMakeable(ft);
        }

        internal static void FillPlaceholder(Component c) {
            if (fillDepth >= 2) return;
            fillDepth++;
            try {
                FillPlaceholderFields(c);
            } finally {
                fillDepth--;
            }
        }

        static void FillPlaceholderFields(Component c) {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && IsPlaceholderType(ft.GetElementType())) {
                        Array items = (Array)f.GetValue(c) ?? Array.CreateInstance(ft.GetElementType(), PLACEHOLDER_ARRAY_LENGTH);
                        for (int i = 0; i < items.Length; i++) {
                            if (items.GetValue(i) == null) items.SetValue(MakePlaceholderValue(f.Name + i, ft.GetElementType(), c), i);
                        }
                        f.SetValue(c, items);
                        continue;
                    }
                    if (!IsPlaceholderType(ft)) continue;
                    object current = f.GetValue(c);
                    if (current != null && (Object)current) continue;
                    f.SetValue(c, MakePlaceholderValue(f.Name, ft, c));
                }
            }
        }

        internal static void Adopt(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void Awake(MonoBehaviour mb) {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            Call(mb, "Awake");
        }

        static void Enable(MonoBehaviour mb) {
            if (mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = true;
            Call(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb) {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b) {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || mb.m_GameObject == null || mb.m_GameObject.m_IsAsset || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) {
                Awake(mb);
                Enable(mb);
            } else {
                Disable(mb);
            }
        }

        // go's activeInHierarchy turned to nowActive: awake/enable or disable the behaviours below it.
        internal static void ActivationChanged(GameObject go, bool nowActive) {
            if (go.m_IsAsset) return;
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (nowActive) {
                    if (go.activeInHierarchy) {
                        Awake(mb);
                        if (mb.m_Enabled && !mb.m_Destroyed) Enable(mb);
                    }
                } else {
                    Disable(mb);
                    StopCoroutines(mb, null, null);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) {
                if (child.gameObject.m_Active) ActivationChanged(child.gameObject, nowActive);
            }
        }

        // ---- destroying
        internal static void ScheduleDestroy(Object obj, float delay) {
            destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        static void RunDestroys() {
            List<Object> due = new List<Object>();
            for (int i = 0; i < destroys.Count; i++) {
                if (destroys[i].Value <= time) {
                    due.Add(destroys[i].Key);
                    destroys.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) {
                if (o) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj) {
            GameObject go = obj as GameObject;
            if (go != null) {
                DestroyGameObject(go, true);
                return;
            }
            Component c = obj as Component;
            if (c != null) {
                if (c is Transform) {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go, bool detach) {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && active) Disable(mb);
            }
            foreach (Component c in go.m_Components.ToArray()) {
                if (!(c is Transform)) DestroyComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject, false);
            if (detach && go.transform.m_Parent != null) {
                go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            go.transform.m_Destroyed = true;
            go.m_Destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c) {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) {
                Disable(mb);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, null, null);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        // ---- levels
        internal static AsyncOperation LoadLevel(int index, bool async) {
            pendingLevel = index;
            AsyncOperation op = async ? new AsyncOperation() : null;
            pendingLevelOperation = op;
            return op;
        }

        static void DoLoadLevel(int index) {
            foreach (GameObject go in LiveObjects()) {
                if (go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyGameObject(go, true);
            }
            loadedLevel = index;
            Action build;
            if (scenes.TryGetValue(index, out build)) {
                build();
            } else {
                Debug.LogError("Level " + index + " couldn't be loaded because it is not registered");
            }
            foreach (GameObject go in LiveObjects()) {
                foreach (Component c in go.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed) Call(mb, "OnLevelWasLoaded", index);
                }
            }
        }

        // ---- reflection calls
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name) {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                }
            }
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters) {
            foreach (MethodInfo m in Methods(type, name)) {
                if (m.GetParameters().Length == parameters) return m;
            }
            return null;
        }

        // Calls a message method with no argument; an IEnumerator result runs as a coroutine.
        static void Call(MonoBehaviour mb, string method) {
            MethodInfo m = FindMethod(mb.GetType(), method, 0);
            if (m != null) Invoke(mb, m, new object[0]);
        }

        static void Call(MonoBehaviour mb, string method, object arg) {
            MethodInfo m = FindMethod(mb.GetType(), method, 1);
            if (m != null) Invoke(mb, m, new object[] { arg });
            else Call(mb, method);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
            try {
                object result = m.Invoke(mb, args);
                IEnumerator routine = result as IEnumerator;
                // Here this applies to every message, Awake, Update, LateUpdate and Invoke targets
                // included; Unity runs Start as a coroutine but refuses an Update that returns
                // IEnumerator.
                if (routine != null) StartCoroutine(mb, routine, m.Name);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e);
            } catch (ArgumentException e) {
                Debug.LogException(e);
            }
        }

        internal static bool SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options) {
            bool handled = false;
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo[] ms = Methods(mb.GetType(), method);
                if (ms.Length == 0) continue;
                MethodInfo m = null;
                foreach (MethodInfo candidate in ms) {
                    int n = candidate.GetParameters().Length;
                    if (hasValue && n == 1 && (value == null || candidate.GetParameters()[0].ParameterType.IsInstanceOfType(value))) { m = candidate; break; }
                    if (!hasValue && n == 0) { m = candidate; break; }
                }
                if (m == null) {
                    foreach (MethodInfo candidate in ms) {
                        if (candidate.GetParameters().Length == 0) { m = candidate; break; }
                    }
                }
                if (m == null) {
                    if (!hasValue) {
                        Type pt = ms[0].GetParameters()[0].ParameterType;
                        m = ms[0];
                        value = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    } else {
                        Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ": the parameter does not match");
                        continue;
                    }
                }
                handled = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
            }
            if (!handled && options == SendMessageOptions.RequireReceiver) {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
            return handled;
        }

        // ---- invokes
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) {
            invokes.Add(new InvokeEntry { target = mb, method = method, at = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method) {
            invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method) {
            return invokes.Exists(e => e.target == (object)mb && (method == null || e.method == method));
        }

        static void RunInvokes() {
            List<InvokeEntry> due = invokes.FindAll(e => e.at <= time);
            due.Sort((a, b) => a.at.CompareTo(b.at));
            foreach (InvokeEntry e in due) {
                if (!invokes.Contains(e)) continue;
                if (e.target.m_Destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat;
                else invokes.Remove(e);
                Call(e.target, e.method);
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName) {
            if (routine == null) return null;
            if (mb.m_GameObject != null && !mb.m_GameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = mb;
            co.m_MethodName = methodName;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            Advance(co);
            if (!co.m_Done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string methodName, IEnumerator routine) {
            foreach (Coroutine co in coroutines) {
                if (co.m_Owner != (object)mb) continue;
                if (methodName != null && co.m_MethodName != methodName) continue;
                if (routine != null && co.m_Routine != routine) continue;
                co.m_Stopped = true;
            }
        }

        static void Advance(Coroutine co) {
            while (true) {
                if (co.m_Stopped || co.m_Owner.m_Destroyed) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!moved) {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = frameCount;
                WaitForSeconds wfs = y as WaitForSeconds;
                if (wfs != null) co.m_WaitUntil = time + wfs.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co) {
            object w = co.m_Wait;
            if (frameCount <= co.m_WaitFrame) return false;
            if (w is WaitForSeconds) return time >= co.m_WaitUntil;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            WWW www = w as WWW;
            if (www != null) return www.isDone;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            // Any other yielded value, null included, resumes on the coroutine pass of a later
            // frame; Unity resumes a WaitForFixedUpdate after the next fixed step and a
            // WaitForEndOfFrame late in the same frame.
            return true;
        }

        static void RunCoroutines() {
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.m_Done) continue;
                if (co.m_Stopped || co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.inFixedStep ? Engine.fixedTime : Engine.time; } }
        public static float deltaTime { get { return Engine.inFixedStep ? Engine.FIXED_DELTA_TIME : Engine.deltaTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;
        internal bool m_Stopped;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
    }
}
