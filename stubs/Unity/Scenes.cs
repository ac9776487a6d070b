// Stand-in for Unity's API, not Unity: scene loading, straight-line navigation agents and the input system's actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        /// <summary>
        /// Every Scene value returns the same roots, taken from all objects the engine reports. The
        /// scene's own name and index play no part, unlike Unity, where each scene lists only its
        /// own roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int? pending;

        /// <summary>Stand-in only: appends a scene to the build list; build makes its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static void Clear()
        {
            scenes.Clear();
            pending = null;
        }

        public static int sceneCountInBuildSettings => scenes.Count;

        public static Scene GetActiveScene()
            => Engine.loaded == null ? new Scene { name = "", buildIndex = -1 } : new Scene { name = Engine.loaded.name, buildIndex = Engine.loaded.buildIndex };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build settings.");
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings.");
            pending = index;
        }

        internal static void ApplyPendingLoad()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            Engine.LoadScene(scenes[index].name, index, scenes[index].build);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>No mesh: an agent walks straight toward its destination on the x-z plane, keeping its height.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? target;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }

        public bool SetDestination(Vector3 position)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            target = position;
            return true;
        }

        internal override void EnabledChanged(bool value)
        {
            if (!value) target = null;
        }

        internal static void StepAll(IEnumerable<GameObject> objects, float deltaTime)
        {
            foreach (var agent in objects.SelectMany(o => o.components.OfType<NavMeshAgent>()).ToList())
            {
                if (!agent.enabled || agent.destroyed || agent.target == null || !agent.gameObject.activeInHierarchy) continue;
                Vector3 here = agent.transform.position, goal = agent.target.Value;
                var offset = new Vector3(goal.x - here.x, 0, goal.z - here.z);
                float distance = offset.magnitude;
                if (distance <= agent.stoppingDistance || distance < 1e-4f) continue;
                // The agent moves at full speed at once and turns instantly to face its heading.
                // Unity's agent accelerates and turns at a limited angular speed.
                float step = Math.Min(agent.speed * deltaTime, distance - agent.stoppingDistance);
                agent.transform.position = here + offset / distance * step;
                agent.transform.rotation = Quaternion.LookRotation(offset);
            }
        }

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var a = (NavMeshAgent)source;
            speed = a.speed;
            stoppingDistance = a.stoppingDistance;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        public struct CallbackContext
        {
            internal object value;
            internal bool pressed;

            /// <summary>
            /// A value of another type gives default here, unlike Unity, which throws.
            /// ReadValueAsButton is true after any press, even a zero vector, while Unity compares
            /// the value with a press point.
            /// </summary>
            public T ReadValue<T>() where T : struct => value is T v ? v : default;

            public bool ReadValueAsButton() => pressed;
        }

        public InputAction(string name = null, InputActionType type = InputActionType.Value)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>A value action whose control is already held performs at once, as an initial state check.</summary>
        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputActionRegistry.enabledActions.Add(this);
            if (type == InputActionType.Value && InputActionRegistry.held.TryGetValue(name, out var value)) Perform(value);
        }

        public void Disable()
        {
            enabled = false;
            InputActionRegistry.enabledActions.Remove(this);
        }

        internal void Perform(object value) => performed?.Invoke(new CallbackContext { value = value, pressed = true });

        internal void Cancel() => canceled?.Invoke(new CallbackContext { value = null, pressed = false });
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value)
        {
            var action = new InputAction(name, type);
            actions.Add(action);
            return action;
        }

        public void Enable() { foreach (var a in actions) a.Enable(); }

        public void Disable() { foreach (var a in actions) a.Disable(); }
    }

    /// <summary>Stand-in only: one device that reaches every enabled action of a name, as the host presses and releases.</summary>
    public static class InputActionRegistry
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal static readonly Dictionary<string, object> held = new Dictionary<string, object>();

        public static void Press(string actionName, Vector2? value = null)
        {
            object v = value.HasValue ? (object)value.Value : 1f;
            held[actionName] = v;
            foreach (var a in enabledActions.Where(a => a.name == actionName).ToList()) a.Perform(v);
        }

        public static void Release(string actionName)
        {
            held.Remove(actionName);
            foreach (var a in enabledActions.Where(a => a.name == actionName).ToList()) a.Cancel();
        }

        internal static void Clear()
        {
            enabledActions.Clear();
            held.Clear();
        }
    }
}
