// The host: plays the engine's part for the game's scripts. It builds the prefabs and the two scenes,
// runs the frames, turns typed commands into input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from a text script. Run boots a fresh game, then reads one command per line and
/// writes back the echoed command and its result. Boot resets the engine and the game's static menu
/// state, builds the prefabs before registering and loading the scenes, and runs two frames.
/// Execute turns each command into input, a UI action or a report; every command except wait and
/// the reports is followed by a single frame, so the game reacts before the next line is read.
/// Screen walks the active scene's active objects through Tree and Visible, while World lists the
/// engine's active root objects.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every frame advances a fixed 1/60 second, so "wait 1" runs 60 frames.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "0.5" reads the same on every
    /// machine.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static int Main()
    {
        Run(Console.In, Console.Out);
        return 0;
    }

    /// <summary>A fresh start: prefabs first (as assets), then the scene list, then scene 0.</summary>
    public static void Boot()
    {
        Engine.Reset();
        // These statics outlive scenes, so they are reset by hand. Otherwise a second Boot in the
        // same process could start paused or with the wheel open.
        PauseMenu.isGamePaused = false;
        WeaponWheel.showWeaponWheel = false;
        WeaponWheel.currentIndex = 0;
        WeaponWheel.newIndex = 0;
        // Prefabs come before scene registration because scene builders copy their static
        // references.
        Prefabs.Build();
        SceneManager.AddScene("MainMenu", MainMenuScene.Build);
        SceneManager.AddScene("Arena", ArenaScene.Build);
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Boot();
        string line;
        // Reading stops at end of input or once the game has quit, so lines after a quit are never
        // read.
        while (!Application.hasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            output.WriteLine("> " + line);
            string result = Execute(line);
            if (result.Length > 0) output.Write(result);
        }
    }

    public static void Wait(float seconds)
    {
        // The 1e-4 slack keeps float drift in t from adding a 61st frame to a one-second wait.
        for (float t = 0; t < seconds - 1e-4f && !Application.hasQuit; t += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command; input commands are followed by one frame, in which the game sees them.</summary>
    public static string Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest keeps inner spaces, so names such as "Main Menu" still match.
        string command = words[0], rest = line.Substring(command.Length).Trim();
        switch (command)
        {
            case "wait":
                Wait(float.Parse(words[1], Invariant));
                return "";
            case "press":
                // The value is optional: "press NAME 0 1" passes (0, 1) and "press NAME" passes
                // null.
                Vector2? value = words.Length >= 4 ? new Vector2(float.Parse(words[2], Invariant), float.Parse(words[3], Invariant)) : (Vector2?)null;
                InputActionRegistry.Press(words[1], value);
                break;
            case "release":
                InputActionRegistry.Release(words[1]);
                break;
            case "click":
                var button = Find<Button>(rest);
                // Only active objects are searched. A failure returns a message and skips the
                // frame.
                if (button == null) return "no active button " + rest + "\n";
                button.onClick.Invoke();
                break;
            case "select":
                var selected = Visible().FirstOrDefault(o => o.name == rest);
                if (selected == null) return "no active object " + rest + "\n";
                EventSystem.current.SetSelectedGameObject(selected);
                break;
            case "choose":
                // The option index is the last word, and everything before it is the dropdown's
                // name: "choose Resolution 2" sets Resolution to option 2.
                int split = rest.LastIndexOf(' ');
                var dropdown = Find<TMP_Dropdown>(rest.Substring(0, split));
                if (dropdown == null) return "no active dropdown " + rest.Substring(0, split) + "\n";
                dropdown.value = int.Parse(rest.Substring(split + 1), Invariant);
                break;
            case "screen":
                return Screen();
            case "world":
                return World(rest);
            default:
                return "unknown command " + command + "\n";
        }
        // A command that quit the game gets no frame after it.
        if (!Application.hasQuit) Engine.Frame(FrameTime);
        return "";
    }

    /// <summary>An object and everything under it.</summary>
    public static IEnumerable<GameObject> Tree(GameObject go)
    {
        // The walk is depth first, with each parent before its children and children in child
        // order.
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (var o in Tree(go.transform.GetChild(i).gameObject)) yield return o;
    }

    static IEnumerable<GameObject> Visible()
        => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree).Where(o => o.activeInHierarchy);

    /// <summary>
    /// The first active object with that name that has a T; same-named objects without one are
    /// passed over.
    /// </summary>
    static T Find<T>(string name) where T : Component
        => Visible().Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Names are joined with slashes from the root down, for example "HUD/Kills".
    /// </summary>
    static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>Shown when under at least one canvas and every canvas above it is enabled.</summary>
    static bool OnScreen(GameObject go)
    {
        bool underCanvas = false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            var canvas = t.GetComponent<Canvas>();
            if (canvas == null) continue;
            if (!canvas.enabled) return false;
            underCanvas = true;
        }
        return underCanvas;
    }

    /// <summary>
    /// Values are rounded to two decimals, so 0.016666 prints as 0.02.
    /// </summary>
    static string Number(float f) => Math.Round(f, 2).ToString(Invariant);

    public static string Screen()
    {
        var text = new StringBuilder();
        var resolution = UnityEngine.Screen.currentResolution;
        var scene = SceneManager.GetActiveScene();
        text.Append($"== {scene.name} t={Number(Time.time)} timeScale={Number(Time.timeScale)} {resolution.width}x{resolution.height} ==\n");
        var selected = EventSystem.current?.currentSelectedGameObject;
        // One object can add several lines, one for each kind of widget it carries. ">" marks the
        // selected button or dropdown.
        foreach (var go in Visible().Where(OnScreen))
        {
            string path = Path(go);
            // Empty labels are skipped. Multi-line text loses its trailing newlines and is printed
            // on one line with " | " between lines.
            if (go.GetComponent<TMP_Text>() is TMP_Text label && label.text.Length > 0)
                text.Append($"  {path}: {label.text.TrimEnd('\n').Replace("\n", " | ")}\n");
            if (go.GetComponent<Slider>() is Slider slider)
                text.Append($"  {path}: {Number(slider.value)}/{Number(slider.maxValue)}\n");
            if (go.GetComponent<Button>() != null)
                text.Append($"{(go == selected ? ">" : " ")} {path}: [{go.name}]\n");
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                text.Append($"{(go == selected ? ">" : " ")} {path}: <{dropdown.captionText}> of {string.Join(", ", dropdown.options.Select(o => o.text))}\n");
        }
        return text.ToString();
    }

    /// <summary>Whether WORD is a run of whole words of the name, split at anything but letters and digits and
    /// where camel case turns upper: "Bot" and "GunBot" are in "MachineGunBot(Clone)", "Bot" is not in "BottomTeleporter".</summary>
    static bool Holds(string name, string word)
    {
        // The split cuts at non-alphanumerics and before a capital that follows a lowercase letter
        // or digit: "MachineGunBot(Clone)" gives Machine, Gun, Bot, Clone and a trailing empty
        // part. Every contiguous run of parts is then joined and compared exactly, with case
        // counting.
        var parts = Regex.Split(name, "[^A-Za-z0-9]+|(?<=[a-z0-9])(?=[A-Z])");
        for (int first = 0; first < parts.Length; first++)
            for (int last = first; last < parts.Length; last++)
                if (string.Concat(parts[first..(last + 1)]) == word) return true;
        return false;
    }

    public static string World(string word)
    {
        var text = new StringBuilder();
        // Only active root objects are listed, so children such as guns and canvases never appear.
        // Positions are world positions.
        foreach (var go in Engine.Roots().Where(o => o.activeInHierarchy))
        {
            // An empty word lists everything. Otherwise the name or the tag must hold the word, so
            // "world Ground" also finds UpperPlatform through its Ground tag.
            if (word.Length > 0 && !Holds(go.name, word) && !Holds(go.tag, word)) continue;
            var p = go.transform.position;
            text.Append($"{go.name} ({go.tag}) {Number(p.x)} {Number(p.y)} {Number(p.z)}\n");
        }
        return text.ToString();
    }
}
