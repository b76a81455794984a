/*
 * Drives the game from console commands instead of a touch screen. Main reads the arguments,
 * builds a Player that turns the server folder into a file URL for Scenes, and calls Start, which
 * hooks Scenes.Build to scene loading and loads the menu. Each input line then goes to Do, which
 * advances time, taps objects, shows or loses markers, presses keys, resizes the screen or moves a
 * scrollbar. Find picks tap and scroll targets from the live objects by name and ordinal, and Show
 * prints that same tree.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the Unity player's part: loads Menu_Scene, builds each scene as it loads, runs frames
/// and passes the player's taps, keys, markers and screen changes in.
/// </summary>
public class Player
{
    public Player(string serverFolder)
    {
        Scenes.ServerUrl = new Uri(Path.GetFullPath(serverFolder).TrimEnd('/') + "/").AbsoluteUri;
    }

    public void Start()
    {
        Engine.Reset();
        // Subscribing before LoadScene lets Build run for Menu_Scene itself; in the other order
        // the menu would load with no objects.
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene("Menu_Scene");
        // Runs one frame before the first command is read.
        Engine.RunFrame();
    }

    /// <summary>The n-th active object of that name (from 1), in scene order.</summary>
    public static GameObject Find(string name, int n = 1)
    {
        // Every GameObject has a Transform, so searching Transforms reaches every active object. n
        // counts from 1: n=2 skips the first match. Zero or a negative n skips nothing, and fewer
        // than n matches gives null.
        return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
    }

    /// <summary>Runs one command; false for quit.</summary>
    public bool Do(string line)
    {
        // Runs of spaces collapse, so "tap  Button" splits into two words, and a blank line does
        // nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "run":
                // The invariant culture reads "0.5" the same whatever the machine's locale.
                // RunSeconds moves time itself, so no extra frame follows.
                Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "tap":
                // The optional third word picks among objects that share a name, counting from 1.
                Tap(arg, words.Length > 2 ? int.Parse(words[2]) : 1);
                return true;
            case "see":
            case "lose":
                // One call serves both commands, and the flag is true only for "see".
                TrackerManager.Instance.SetTargetSeen(arg, words[0] == "see");
                break;
            case "key":
                // The parse ignores case, so "escape" and "Escape" name the same key.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "screen":
                // Both width and height are required, and the screen is set to full screen.
                Screen.SetResolution(int.Parse(arg), int.Parse(words[2]), true);
                break;
            case "scroll":
                Find(arg).GetComponent<Scrollbar>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "show":
                // Show's text ends in a newline, so Write suffices.
                Console.Write(Show());
                return true;
            case "quit":
                // False makes Main leave its read loop.
                return false;
            default:
                Console.WriteLine("Commands: run SECONDS | tap NAME [N] | see TARGET | lose TARGET | key KEY | screen W H | scroll NAME VALUE | show | quit");
                return true;
        }
        // Only the commands that break out of the switch get here. They change input or state
        // without running a frame, so one frame runs to let the scripts react before the next
        // command.
        Engine.RunFrame();
        return true;
    }

    /// <summary>A UI object takes the tap through its pointer handlers; anything else is touched on screen.</summary>
    void Tap(string name, int n)
    {
        GameObject target = Find(name, n);
        if (target == null)
        {
            Console.WriteLine("No active object named " + name);
            return;
        }
        // Only handlers on the object itself count, not those on its children.
        IPointerDownHandler[] handlers = target.GetComponents<IPointerDownHandler>();
        foreach (IPointerDownHandler handler in handlers) handler.OnPointerDown(new PointerEventData(EventSystem.current));
        // Objects without pointer handlers are touched at their on-screen position, projected from
        // world space through the main camera. Without a camera nothing is touched.
        if (handlers.Length == 0 && Camera.main != null) Input.Touch(Camera.main.WorldToScreenPoint(target.transform.position));
        // A missing object returns before this line, so it runs no frame.
        Engine.RunFrame();
    }

    /// <summary>What the screen shows: the active objects with their texts, pictures and places.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder("Scene " + SceneManager.GetActiveScene().name + "\n");
        // Only root objects start a branch, and "[DOTween]", the DOTween library's own holder
        // object, is left out of the printout.
        foreach (Transform root in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null && t.name != "[DOTween]"))
            Show(root, 1, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        // Each level indents by two spaces. UI objects print their anchored layout, and other
        // objects print their world position.
        text.Append(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(t is RectTransform r ? r.anchoredPosition + " size=" + r.sizeDelta + " scale=" + r.localScale : t.position.ToString());
        foreach (Component c in t.GetComponents<Component>())
        {
            // SpriteRenderer derives from Renderer, so its case must come before Renderer's or
            // sprites would print as plain renderers.
            switch (c)
            {
                case Text label: text.Append(" text=\"" + label.text + "\""); break;
                case Image image: text.Append(" image=[" + (image.sprite ? image.sprite.ToString() : "none") + " " + image.color + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]"); break;
                case RawImage raw: text.Append(" raw=" + (raw.texture ? raw.texture.GetType().Name : "none")); break;
                case SpriteRenderer sprite: text.Append(" sprite=[" + (sprite.enabled ? "on " : "off ") + sprite.color + "]"); break;
                case Renderer renderer: text.Append(" renderer=" + (renderer.enabled ? "on" : "off")); break;
                case Collider collider: text.Append(" collider=" + (collider.enabled ? "on" : "off")); break;
                case Collider2D collider2D: text.Append(" collider2D=" + (collider2D.enabled ? "on" : "off")); break;
                case Canvas canvas: text.Append(" canvas=" + (canvas.enabled ? "on " : "off ") + canvas.sortingLayerName); break;
                case Scrollbar bar: text.Append(" scroll=" + bar.value.ToString(CultureInfo.InvariantCulture)); break;
                case Transform _: break;
                // Components without a case of their own print only their type name, after a '+'.
                default: text.Append(" +" + c.GetType().Name); break;
            }
        }
        if (!(t is RectTransform)) text.Append(" rot=" + t.localEulerAngles + " scale=" + t.localScale);
        text.Append('\n');
        // Children switched off with SetActive(false) are skipped along with their whole branch.
        foreach (Transform child in t) if (child.gameObject.activeSelf) Show(child, depth + 1, text);
    }

    /// <summary>Arguments: the server folder (stubs/server), --offline, --no-camera. Commands come one a line.</summary>
    public static int Main(string[] args)
    {
        string server = "stubs/server";
        foreach (string a in args)
        {
            // Any argument that is not a flag replaces the server folder, so the last one given
            // wins.
            if (a == "--no-camera") WebCamTexture.deviceAvailable = false;
            else if (a != "--offline") server = a;
        }
        // Offline, the server's address leads nowhere, as when the phone has no connection.
        Player player = new Player(args.Contains("--offline") ? Path.Combine(server, "unreachable") : server);
        player.Start();
        string line;
        // Reading stops at end of input, when the game asks to quit, or on "quit". Each command is
        // echoed first so that the output reads as a transcript.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!player.Do(line)) break;
        }
        return 0;
    }
}
