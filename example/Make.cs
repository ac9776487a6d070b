// The host's building blocks: objects, boxes, plain-colour placeholder art and UI widgets, made in code
// in place of the engine's scene and prefab assets.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Factories that build game objects in code. Object creates, tags, parents and places one object,
/// and every other method adds one or two components on top of it. Solid combines Box and Paint,
/// while Boundary, Bar, HealthBar and Billboard build on Object, Canvas and the private Slider
/// helper. Positions are set after parenting and as local positions, so children sit relative to
/// their parent.
/// </summary>
static class Make
{
    public static GameObject Object(string name, Transform parent = null, Vector3? position = null, string tag = null)
    {
        var go = new GameObject(name);
        // The tag is set only when one is given, so other objects keep the default tag.
        if (tag != null) go.tag = tag;
        // Parenting happens before the local position is set, so the position is relative to the
        // parent; with no parent it is a world position.
        if (parent != null) go.transform.SetParent(parent);
        if (position.HasValue) go.transform.localPosition = position.Value;
        return go;
    }

    /// <summary>An object with a box collider and a renderer of a plain colour.</summary>
    public static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size, Color color, string tag = null, bool trigger = false)
    {
        var go = Object(name, parent, position, tag);
        Box(go, size, trigger);
        Paint(go, color);
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // A trigger box reports overlaps without blocking movement.
        box.isTrigger = trigger;
        return box;
    }

    public static MeshRenderer Paint(GameObject go, Color color)
    {
        var renderer = go.AddComponent<MeshRenderer>();
        renderer.material.color = color;
        return renderer;
    }

    public static Rigidbody Body(GameObject go, bool gravity = false)
    {
        var body = go.AddComponent<Rigidbody>();
        // Gravity is off unless asked for. Among the prefabs, only the two cluster bullets ask for
        // it.
        body.useGravity = gravity;
        return body;
    }

    /// <summary>A trigger box that records who stands in it.</summary>
    public static TurretBoundaryController Boundary(string name, Transform parent, Vector3 position, Vector3 size)
    {
        var go = Object(name, parent, position);
        Box(go, size, true);
        return go.AddComponent<TurretBoundaryController>();
    }

    public static Canvas Canvas(string name, Transform parent = null, Vector3? position = null)
        => Object(name, parent, position).AddComponent<Canvas>();

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = Object(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Object(name, parent).AddComponent<Button>();
        // With no action, the button is made without a listener, as the weapon wheel's buttons
        // are.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static (Slider slider, Image fill) Slider(GameObject go, Color color)
    {
        var slider = go.AddComponent<Slider>();
        // The fill is an Image child named Fill. The slider is not linked to it here; Bar and
        // HealthBar hand both to their component.
        var fill = Object("Fill", go.transform).AddComponent<Image>();
        fill.color = color;
        return (slider, fill);
    }

    public static BoostBar Bar(string name, Transform parent, Color color)
    {
        var go = Object(name, parent);
        var (slider, fill) = Slider(go, color);
        var bar = go.AddComponent<BoostBar>();
        bar.slider = slider;
        bar.fill = fill;
        return bar;
    }

    /// <summary>A health bar whose fill goes from red when empty to green when full.</summary>
    public static HealthBar HealthBar(string name, Transform parent)
    {
        var go = Object(name, parent);
        var (slider, fill) = Slider(go, Color.green);
        var bar = go.AddComponent<HealthBar>();
        bar.slider = slider;
        bar.fill = fill;
        bar.gradient = new Gradient();
        // With keys at 0, 0.5 and 1, a half-full bar is yellow. The single alpha key keeps it
        // fully opaque at every fill.
        bar.gradient.SetKeys(
            new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1f) },
            new[] { new GradientAlphaKey(1f, 0f) });
        return bar;
    }

    /// <summary>A canvas that turns to face the way the main camera faces.</summary>
    public static Canvas Billboard(string name, Transform parent, Vector3 position)
    {
        var canvas = Canvas(name, parent, position);
        canvas.gameObject.AddComponent<Billboard>();
        return canvas;
    }
}
