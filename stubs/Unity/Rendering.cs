// Stand-in for Unity's API, not Unity: renderers and materials (nothing is drawn), cameras, gradients, logging, resources, screen and application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material() { }

        public Material(Material source) { color = source.color; name = source.name; }

        public void SetColor(string property, Color value)
        {
            // Only "_Color" is stored. Any other property name is silently dropped, whereas Unity
            // keeps a value for every property the shader has.
            if (property == "_Color") color = value;
        }
    }

    public class Renderer : Component
    {
        Material own = new Material();

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's own copy of its material.</summary>
        public Material material { get => own; set => own = value; }

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var r = (Renderer)source;
            enabled = r.enabled;
            own = new Material(r.own);
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>Blends linearly between the colour keys around time t.</summary>
        public Color Evaluate(float t)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            Color c = keys[0].color;
            if (t >= keys[keys.Length - 1].time) c = keys[keys.Length - 1].color;
            else
                for (int i = 0; i < keys.Length - 1; i++)
                    if (t >= keys[i].time && t <= keys[i + 1].time)
                    {
                        float span = keys[i + 1].time - keys[i].time;
                        c = Color.Lerp(keys[i].color, keys[i + 1].color, span <= 0 ? 0 : (t - keys[i].time) / span);
                        break;
                    }
            // Alpha comes from the first alpha key only, with no blending between alpha keys as
            // Unity does.
            c.a = alphaKeys.Length > 0 ? alphaKeys[0].alpha : 1f;
            return c;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: registers the asset that Load returns for this path.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;

        internal static void Clear() => assets.Clear();

        /// <summary>For a component type, that component of the asset's root; null when missing.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!assets.TryGetValue(path, out var asset)) return null;
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (systemTypeInstance == typeof(GameObject)) return go;
            if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return go?.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        /// <summary>The stand-in display's modes.</summary>
        public static Resolution[] resolutions => (Resolution[])modes.Clone();

        public static Resolution currentResolution { get; private set; } = modes[2];

        /// <summary>
        /// The fullscreen flag is ignored, and the change shows at once, while Unity applies a new
        /// resolution from the next frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) => currentResolution = new Resolution { width = width, height = height };

        internal static void Reset() => SetResolution(modes[2].width, modes[2].height, true);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>Stand-in only: set once Quit has been called.</summary>
        public static bool hasQuit { get; private set; }

        public static void Quit()
        {
            hasQuit = true;
            quitting?.Invoke();
        }

        internal static void Reset()
        {
            hasQuit = false;
            quitting = null;
        }
    }
}
