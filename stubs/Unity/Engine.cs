// Stand-in for Unity's API, not Unity: the engine loop (messages, frames, Instantiate, Destroy, scenes, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: runs frames and keeps the loaded scene. The host drives it.</summary>
    public static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
            public int buildIndex;
            public readonly List<GameObject> objects = new List<GameObject>();
        }

        internal static SceneData loaded;
        internal static bool building;
        static bool tearingDown;
        static readonly HashSet<GameObject> madeInTeardown = new HashSet<GameObject>();
        internal static double time;
        internal static int frame;
        static double fixedAccumulator;
        static readonly List<(Object target, double due)> pendingDestroys = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Stand-in only: drops every scene, asset, scene list, input and time state, as at a fresh start.</summary>
        public static void Reset()
        {
            if (loaded != null) foreach (var o in loaded.objects) o.destroyed = true;
            loaded = null;
            building = false;
            tearingDown = false;
            time = 0;
            frame = 0;
            fixedAccumulator = 0;
            pendingDestroys.Clear();
            coroutines.Clear();
            logged.Clear();
            Time.timeScale = 1f;
            Time.deltaTime = 0;
            Time.unscaledDeltaTime = 0;
            Random.InitState(12345);
            Resources.Clear();
            SceneManager.Clear();
            Physics.Clear();
            Screen.Reset();
            Application.Reset();
            InputSystem.InputActionRegistry.Clear();
            EventSystems.EventSystem.current = null;
        }

        internal static IEnumerable<GameObject> SceneObjects()
            => loaded == null ? Enumerable.Empty<GameObject>() : loaded.objects.Where(o => !o.destroyed).ToList();

        /// <summary>Stand-in only: the active root objects of the loaded scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots() => SceneObjects().Where(o => o.transform.parent == null && o.activeSelf);

        internal static void Register(GameObject go)
        {
            go.scene = loaded;
            go.scene?.objects.Add(go);
            if (tearingDown) madeInTeardown.Add(go);
        }

        static bool Live(GameObject go) => go.scene != null && go.scene == loaded && !building && !go.destroyed && !madeInTeardown.Contains(go);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour mb && Live(component.gameObject) && component.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) EnableBehaviour(mb);
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            mb.live = true;
            mayBePending = true;
            Send(mb, "OnEnable");
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            coroutines.RemoveAll(c => c.owner == mb);
            Send(mb, "OnDisable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var o in Subtree(child.gameObject)) yield return o;
        }

        internal static void Activate(GameObject go)
        {
            if (!Live(go)) return;
            foreach (var o in Subtree(go).ToList())
            {
                if (!o.activeInHierarchy) continue;
                foreach (var mb in o.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (!Live(go)) return;
            foreach (var o in Subtree(go).ToList())
                foreach (var mb in o.components.OfType<MonoBehaviour>().ToList()) DisableBehaviour(mb);
        }

        static MethodInfo FindMessage(Type type, string message, Type[] parameters)
        {
            if (messageCache.TryGetValue((type, message), out var cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            return messageCache[(type, message)] = found;
        }

        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            // Only a parameterless method, or one taking the argument's Collision or Collider
            // type, is looked up. A collision message declared without its parameter is therefore
            // never called here when an argument is sent, unlike Unity, which calls it either way.
            var parameters = argument == null ? Type.EmptyTypes : new[] { argument.GetType() == typeof(Collision) ? typeof(Collision) : typeof(Collider) };
            var method = FindMessage(mb.GetType(), message, parameters);
            if (method == null) return;
            Invoke(() => method.Invoke(mb, argument == null ? null : new[] { argument }));
        }

        static readonly HashSet<string> logged = new HashSet<string>();

        /// <summary>Logs an exception and goes on; like the editor console's collapse, each distinct error is written once.</summary>
        static void Invoke(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var error = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                string line = error.GetType().Name + ": " + error.Message + " " + error.StackTrace?.Split('\n')[0].Trim();
                if (logged.Add(line)) Console.Error.WriteLine(line + " (repeats are not shown)");
            }
        }

        /// <summary>Behaviours of active objects of the loaded scene that are enabled and awake.</summary>
        static List<MonoBehaviour> LiveBehaviours()
        {
            var live = new List<MonoBehaviour>();
            if (loaded == null) return live;
            foreach (var o in loaded.objects.ToArray())
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                foreach (var c in o.components)
                    if (c is MonoBehaviour mb && mb.live && mb.enabled && !mb.destroyed) live.Add(mb);
            }
            return live;
        }

        /// <summary>Set whenever a behaviour wakes or is enabled, so a start pass only looks when one may be waiting.</summary>
        static bool mayBePending;

        static void StartPending()
        {
            while (mayBePending)
            {
                mayBePending = false;
                foreach (var mb in LiveBehaviours())
                {
                    if (mb.started || !mb.live) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void RunPhase(string message)
        {
            StartPending();
            foreach (var mb in LiveBehaviours())
                if (mb.started && mb.live && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        /// <summary>Stand-in only: one frame of deltaTime seconds of unscaled time.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            float scaled = deltaTime * Time.timeScale;
            fixedAccumulator += scaled;
            double frameStart = time;
            // Fixed steps are not capped per frame, unlike Unity, which limits the time caught up
            // in one frame by Time.maximumDeltaTime. For example, Frame(1) at the default 0.02 s
            // step runs 50 FixedUpdate and physics steps.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                time += Time.fixedDeltaTime;
                RunPhase("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            time = frameStart + scaled;
            Time.deltaTime = scaled;
            RunPhase("Update");
            StepCoroutines();
            AI.NavMeshAgent.StepAll(SceneObjects().Where(o => o.activeInHierarchy), scaled);
            RunPhase("LateUpdate");
            RunDueDestroys();
            SceneManager.ApplyPendingLoad();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield; false when it has ended.</summary>
        static bool Advance(Coroutine c)
        {
            bool more = false;
            Invoke(() => more = c.routine.MoveNext());
            if (!more) return false;
            c.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds resumes on the next frame's coroutine
            // step, including a nested Coroutine, WaitForFixedUpdate or WaitForEndOfFrame. Unity
            // instead waits for the nested coroutine to finish or for that point in the frame.
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            return true;
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (frame < c.resumeFrame || time < c.resumeTime - 1e-6) continue;
                if (!Advance(c)) coroutines.Remove(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            // Without a delay: at the end of this frame, also when called in a fixed step (whose time may be ahead of the frame's).
            pendingDestroys.Add((obj, t > 0 ? time + t : double.NegativeInfinity));
        }

        static void RunDueDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroys.Where(p => p.due <= time + 1e-6).ToList();
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(p => p.due <= time + 1e-6);
                foreach (var (target, _) in due) DestroyNow(target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var o in all)
                    foreach (var mb in o.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                        Send(mb, "OnDestroy");
                foreach (var o in all)
                {
                    o.destroyed = true;
                    foreach (var c in o.components) c.destroyed = true;
                    o.scene?.objects.Remove(o);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Tears the loaded scene down and builds the next one: no messages while build runs, then Awake and OnEnable.</summary>
        internal static void LoadScene(string name, int buildIndex, Action build)
        {
            if (loaded != null)
            {
                tearingDown = true;
                foreach (var go in loaded.objects.Where(o => o.transform.parent == null && !o.destroyed).ToList()) DestroyNow(go);
                foreach (var go in loaded.objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
                tearingDown = false;
                madeInTeardown.Clear();
            }
            pendingDestroys.Clear();
            coroutines.Clear();
            Physics.Clear();
            loaded = new SceneData { name = name, buildIndex = buildIndex };
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var go in loaded.objects.Where(o => o.transform.parent == null).ToList()) Activate(go);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map);
                copy.name = source.name + "(Clone)";
                Func<object, object> remap = v => v != null && map.TryGetValue(v, out var m) ? m : v;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && pair.Value is Component to) CopyFields(from, to, remap);
            }
            finally { building = wasBuilding; }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parent = parent; }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = go;
                go.components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children.ToList()) CopyHierarchy(child.gameObject, go.transform, map);
            return go;
        }

        static readonly Assembly standIn = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Func<object, object> remap)
        {
            if (from is Behaviour b) ((Behaviour)to).SetEnabledQuietly(b.enabled);
            to.CopySettings(from, remap);
            for (Type t = from.GetType(); t != null && t.Assembly != standIn; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized and fields of types Unity cannot
                    // serialize are copied too. A List or other reference that is not a mapped
                    // object is shared by the clone, and a copied array gets a new array whose
                    // such elements are shared. Unity's Instantiate skips NonSerialized fields and
                    // deep-copies serialized lists and arrays.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    if (value is Array array && !(value is string))
                    {
                        var copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) copied.SetValue(remap(array.GetValue(i)), i);
                        value = copied;
                    }
                    else value = remap(value);
                    f.SetValue(to, value);
                }
            }
        }
    }
}
