// The host: plays Unity's part for the game. It builds a scene, wakes it, then turns the commands
// read from standard input, one a line, into frames, taps and other player actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Chooses between the gameplay scene and the main scene from the command-line arguments, activates
/// the built root, then feeds each trimmed, non-empty line of standard input to Run under Guard.
/// Run dispatches on the first word, and most commands reach their target through Find, which
/// searches the list that Objects rebuilds on every call from the static root and from EngineHost's
/// parentless objects. Errors the host raises itself are HostError; Guard reports them and any game
/// exception without stopping the loop, so one bad command never ends the session.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set once in Main before any command runs; Objects starts its walk from this root's children.
    /// </summary>
    static GameObject root;

    /// <summary>
    /// Marks the host's own usage and lookup failures, so Guard prints them as plain messages
    /// instead of logging them as game exceptions.
    /// </summary>
    class HostError : Exception
    {
        public HostError(string message) : base(message)
        {
        }
    }

    public static int Main(string[] args)
    {
        // Setting the culture for this thread and for new ones makes game code that formats or
        // parses numbers without naming a culture behave the same on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        // "gameplay" alone builds freeRoamMode by day, and a third argument other than "night"
        // also means day; otherwise args[0] is the config path, defaulting to config.json beside
        // the executable.
        if (args.Length > 0 && args[0] == "gameplay")
        {
            root = GameplayScene.Build(args.Length > 1 ? args[1] : "freeRoamMode", args.Length > 2 && args[2] == "night");
        }
        else
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "config.json");
            root = MainScene.Build(JsonUtility.FromJson<ConfigData>(File.ReadAllText(path)));
        }
        // Activating the root runs the scene's Awake calls; Guard logs any exception they throw,
        // and command reading still starts.
        Guard(() => root.SetActive(true));

        string line;
        // End of input makes ReadLine return null, which ends the session with exit code 0
        // whatever errors were reported.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0)
            {
                Guard(() => Run(line));
            }
        }
        return 0;
    }

    // As Unity's event system and player loop do, an exception is logged and the game goes on.
    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (HostError e)
        {
            Console.Error.WriteLine("host: " + e.Message);
        }
        catch (Exception e)
        {
            // Calls made through reflection wrap the thrown exception, so the inner one is logged
            // to show the game's own error.
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
    }

    static void Run(string line)
    {
        // words[0] always exists because Main passes only non-empty, trimmed lines; rest keeps
        // everything after the command word, so "where a b" looks up the name "a b".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(rest));
                break;
            case "tap":
                Tap(rest);
                break;
            case "press":
            case "release":
                Point(rest, words[0] == "press");
                break;
            case "swipe":
                Swipe(rest);
                break;
            case "key":
                KeyCode key;
                // Needs exactly three words, with the key name matched case-insensitively against
                // KeyCode, as in "key space down".
                if (words.Length != 3 || !Enum.TryParse(words[1], true, out key) || (words[2] != "down" && words[2] != "up"))
                {
                    throw new HostError("usage: key KEY down|up");
                }
                Input.SetKey(key, words[2] == "down");
                break;
            case "tilt":
                // Only the x axis is set; y and z go back to 0 on every tilt.
                Input.acceleration = new Vector3(Number(rest), 0f, 0f);
                break;
            case "pause":
            case "resume":
                EngineHost.ApplicationPause(words[0] == "pause");
                break;
            case "screen":
                // Lists, in hierarchy order, each active object that shows something, as its path
                // followed by what Shown returns.
                foreach (KeyValuePair<string, GameObject> entry in Objects().Where(entry => entry.Value.activeInHierarchy))
                {
                    string shown = Shown(entry.Value);
                    if (shown != null)
                    {
                        Console.WriteLine(entry.Key + shown);
                    }
                }
                break;
            case "where":
                Vector3 p = Find(rest, go => true).transform.position;
                Console.WriteLine(rest + " (" + Format(p.x) + ", " + Format(p.y) + ", " + Format(p.z) + ")");
                break;
            case "send":
                Send(words);
                break;
            default:
                throw new HostError("unknown command " + words[0]);
        }
    }

    static float Number(string text)
    {
        float value;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            throw new HostError("not a number: " + text);
        }
        return value;
    }

    /// <summary>
    /// Keeps at most two decimals, so 2.345 prints as "2.35"; a small negative value such as -0.001
    /// rounds to "-0", which is printed as "0".
    /// </summary>
    static string Format(float value)
    {
        string text = value.ToString("0.##", CultureInfo.InvariantCulture);
        return text == "-0" ? "0" : text;
    }

    static void Tap(string name)
    {
        // Takes the first active object of that name that has a Button and refuses a disabled or
        // non-interactable one, as a real click would have no effect; onClick is invoked directly,
        // so no pointer events are raised.
        Button button = Find(name, go => go.GetComponent<Button>() != null).GetComponent<Button>();
        if (!button.enabled || !button.interactable)
        {
            throw new HostError("button " + name + " is not interactable");
        }
        button.onClick.Invoke();
    }

    static void Point(string name, bool down)
    {
        GameObject obj = Find(name, go => true);
        // No event system stands behind the event data, and its position is left at the default.
        // Every handler on the object for that direction is called, and an object with none is
        // reported rather than silently ignored.
        PointerEventData data = new PointerEventData(null);
        int handled = 0;
        foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
        {
            if (down && behaviour is IPointerDownHandler downHandler)
            {
                downHandler.OnPointerDown(data);
                handled++;
            }
            if (!down && behaviour is IPointerUpHandler upHandler)
            {
                upHandler.OnPointerUp(data);
                handled++;
            }
        }
        if (handled == 0)
        {
            throw new HostError(name + " takes no pointer " + (down ? "down" : "up"));
        }
    }

    static void Swipe(string direction)
    {
        if (direction != "left" && direction != "right")
        {
            throw new HostError("usage: swipe left|right");
        }
        // Only an active swipe panel is found; the drag goes from x 400 to x 200 for left or to x
        // 600 for right, a 200-unit horizontal move at a constant y of 300.
        SwipePanelController panel = UnityEngine.Object.FindObjectOfType<SwipePanelController>();
        if (panel == null)
        {
            throw new HostError("no active swipe panel");
        }
        panel.OnPointerDown(new PointerEventData(null) { position = new Vector2(400f, 300f) });
        panel.OnPointerUp(new PointerEventData(null) { position = new Vector2(direction == "left" ? 200f : 600f, 300f) });
    }

    /// <summary>
    /// SendMessage with the argument read as the parameter type of the first method of that name
    /// on the object's behaviours.
    /// </summary>
    static void Send(string[] words)
    {
        if (words.Length < 3)
        {
            throw new HostError("usage: send NAME METHOD [ARG]");
        }
        GameObject obj = Find(words[1], go => true);
        string method = words[2];
        // Searches each behaviour's class and its bases below MonoBehaviour, public or not; the
        // first method of that name decides how the argument is read, although SendMessage then
        // reaches every behaviour that has the method.
        MethodInfo info = obj.GetComponents<MonoBehaviour>()
            .SelectMany(behaviour => Chain(behaviour.GetType()))
            .SelectMany(type => type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .FirstOrDefault(m => m.Name == method);
        if (info == null)
        {
            throw new HostError("no method " + method + " on " + words[1]);
        }
        if (words.Length == 3)
        {
            obj.SendMessage(method);
            return;
        }
        // Rejoining the remaining words with single spaces collapses repeated spaces inside a
        // string argument.
        string arg = string.Join(" ", words.Skip(3));
        ParameterInfo[] parameters = info.GetParameters();
        // A method without parameters still receives the argument, read as a string.
        Type type = parameters.Length > 0 ? parameters[0].ParameterType : typeof(string);
        object value;
        try
        {
            // Enum names are matched case-insensitively; an unknown enum name raises
            // ArgumentException, and bad number or bool text raises FormatException, and both
            // become HostError. The HostError for an unsupported type passes straight through
            // these catches.
            value = type.IsEnum ? Enum.Parse(type, arg, true)
                : type == typeof(int) ? int.Parse(arg, CultureInfo.InvariantCulture)
                : type == typeof(float) ? float.Parse(arg, CultureInfo.InvariantCulture)
                : type == typeof(bool) ? bool.Parse(arg)
                : type == typeof(string) ? (object)arg
                : throw new HostError("cannot pass " + type.Name + " to " + method);
        }
        catch (FormatException)
        {
            throw new HostError("not a " + type.Name + ": " + arg);
        }
        catch (ArgumentException)
        {
            throw new HostError("not a " + type.Name + ": " + arg);
        }
        obj.SendMessage(method, value);
    }

    static IEnumerable<Type> Chain(Type type)
    {
        // Stopping before MonoBehaviour limits the search to methods declared by the game's own
        // classes.
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            yield return type;
        }
    }

    /// <summary>
    /// The first active object, in hierarchy order, whose name or path end is NAME and that passes
    /// the check.
    /// </summary>
    static GameObject Find(string name, Func<GameObject, bool> check)
    {
        // Matches a whole path or a path end after a slash, so "panel" finds
        // "OBDAVIO_GameOverPanel/panel" but not "gamePanel". Inactive objects and ones failing the
        // check are passed over, and the first match in hierarchy order wins.
        GameObject found = Objects()
            .Where(entry => entry.Key == name || entry.Key.EndsWith("/" + name))
            .Select(entry => entry.Value)
            .FirstOrDefault(go => go.activeInHierarchy && check(go));
        if (found == null)
        {
            throw new HostError("no active object " + name);
        }
        return found;
    }

    /// <summary>
    /// Every object with its path, in hierarchy order: the scene root's, then those made outside it.
    /// </summary>
    static IEnumerable<KeyValuePair<string, GameObject>> Objects()
    {
        // Rebuilt on each call, so objects made or destroyed by the last frame are included. The
        // root itself is never listed: paths start at its children.
        List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
        foreach (Transform child in root.transform)
        {
            Walk(child, child.name, list);
        }
        // A snapshot copy is walked, then every parentless object other than root, such as a copy
        // made outside the scene, is listed with its descendants.
        foreach (GameObject obj in EngineHost.AllObjects.ToList())
        {
            if (obj.transform.parent == null && obj != root)
            {
                Walk(obj.transform, obj.name, list);
            }
        }
        return list;
    }

    /// <summary>
    /// Walks depth-first with each parent before its children, building paths joined with "/".
    /// </summary>
    static void Walk(Transform transform, string path, List<KeyValuePair<string, GameObject>> list)
    {
        list.Add(new KeyValuePair<string, GameObject>(path, transform.gameObject));
        foreach (Transform child in transform)
        {
            Walk(child, path + "/" + child.name, list);
        }
    }

    /// <summary>
    /// What an active object shows, as the end of its screen line, or null.
    /// </summary>
    static string Shown(GameObject obj)
    {
        // A RawImage counts only when it is enabled and has a texture; an unnamed texture shows as
        // " [image]".
        RawImage rawImage = obj.GetComponent<RawImage>();
        string picture = rawImage == null || !rawImage.enabled || rawImage.texture == null ? null
            : string.IsNullOrEmpty(rawImage.texture.name) ? " [image]" : " [image " + rawImage.texture.name + "]";
        Button button = obj.GetComponent<Button>();
        // A Button is checked first, then Text, ButtonController, Image, RawImage, mesh and
        // playing audio, and the first present kind decides the line.
        if (button != null)
        {
            // A button can carry a picture too (the more-games titles).
            return (button.enabled && button.interactable ? " [button]" : " [button, off]") + picture;
        }
        Text text = obj.GetComponent<Text>();
        if (text != null)
        {
            // A Text component that is disabled or empty hides the object, even if a later
            // component would have shown something.
            return text.enabled && text.text.Length > 0 ? ": " + text.text : null;
        }
        if (obj.GetComponent<ButtonController>() != null)
        {
            return " [touch]";
        }
        Image image = obj.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            // For example, an enabled image whose sprite is easyTrack0, filled to 1, shows "
            // [easyTrack0] fill 1".
            return (image.sprite != null ? " [" + image.sprite.name + "]" : "") + " fill " + Format(image.fillAmount);
        }
        if (picture != null)
        {
            return picture;
        }
        MeshRenderer mesh = obj.GetComponent<MeshRenderer>();
        if (mesh != null && mesh.enabled)
        {
            return " [mesh]";
        }
        AudioSource audio = obj.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying)
        {
            // Volume 0 marks a playing source as muted.
            return " [audio " + audio.clip.name + (audio.volume == 0f ? ", muted]" : "]");
        }
        return null;
    }
}
