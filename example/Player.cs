// The host's part: builds the scene and plays it, one command a line, a frame after each.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Owns the built scene and drives it. Run turns one text command into messages, input or
/// reflection on a named object. It then advances Engine by a frame, so each command's effects have
/// run before the next line is read.
/// </summary>
public class Player
{
    /// <summary>
    /// Kept so Find can still reach objects by the names they were built under.
    /// </summary>
    public readonly Scene scene;

    public Player()
    {
        // The storage directory is set and created before any scene component exists.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "app-storage");
        Directory.CreateDirectory(Application.persistentDataPath);
        scene = new Scene();
        // A first tenth of a second of frames lets the scene's start-up code run before the first
        // command arrives.
        Wait(0.1f);
    }

    /// <summary>An active object by its name now, else the object built under that name.</summary>
    public GameObject Find(string name)
    {
        return GameObject.Find(name) ?? scene[name];
    }

    public void Wait(float seconds)
    {
        // Frame count is ceil(seconds / FrameTime - 0.0001). The small subtraction keeps float
        // rounding from adding a frame when seconds is an exact multiple: if 0.1 / 0.02 came out
        // as 5.0000001, it still gives 5 frames and not 6. Zero or negative seconds run no frame.
        // The loop also stops early once quitting is requested.
        for (int i = 0; i < Math.Ceiling(seconds / Engine.FrameTime - 1e-4) && !Application.quitRequested; i++) Engine.Frame();
    }

    /// <summary>Runs one command of the host, then a frame (wait runs its own frames).</summary>
    public void Run(string line)
    {
        // The line splits into at most three parts, so the last keeps its inner spaces: "drag Nav
        // 10 -5" gives ["drag", "Nav", "10 -5"].
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped, with no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string name = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : null;
        // The lookup runs for every command, even those whose second word is not a name (wait
        // 0.5); a miss there is harmless.
        GameObject go = Find(name);
        // These three message go directly, so a missing object is reported and the line ends
        // without a frame.
        if (!go && (words[0] == "drag" || words[0] == "send" || words[0] == "hover")) { Console.WriteLine(words[0] + ": no object is named " + name); return; }
        switch (words[0])
        {
            // wait returns before the frame below, as it has already run its own frames.
            case "wait": Wait(Number(name)); return;
            case "tap":
                Collider collider = go ? go.GetComponent<Collider>() : null;
                // A tap needs an object that is active in the hierarchy and has an enabled
                // collider. A refused tap is reported but still falls through to the frame.
                if (!go || !go.activeInHierarchy || !collider || !collider.enabled) { Console.WriteLine("tap: " + name + " takes no tap"); break; }
                Input.Touch();
                // Press, release, then click, in the order of a real tap. DontRequireReceiver lets
                // objects without these handlers pass silently.
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "drag":
                // rest must hold two numbers, "dx dy", sent as one Vector2 drag between press and
                // release.
                string[] delta = rest.Split(' ');
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnDrag", new Vector2(Number(delta[0]), Number(delta[1])), SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
            case "see":
            case "lose":
                // Every tracked target whose name matches is set in view for see and out of view
                // for lose.
                foreach (TrackableBehaviour target in UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>())
                    if (target.TrackableName == name) target.inView = words[0] == "see";
                break;
            // The first word of rest is the method name; everything after it, or null, is its one
            // string argument. Unlike the other messages here, this one uses the default options
            // of SendMessage. Example: rest "Show hello world" calls Show with "hello world".
            case "send": go.SendMessage(rest.Split(' ')[0], rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : null); break;
            // rest must be true or false.
            case "hover": go.SendMessage("OnHover", bool.Parse(rest), SendMessageOptions.DontRequireReceiver); break;
            // name must spell a KeyCode member, as Enum.Parse is called here without ignoring
            // case.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name)); break;
            case "touch": Input.Touch(); break;
            // Everything after the four characters "gui " is the label, spaces included.
            case "gui": GUILayout.Click(line.Trim().Substring(4)); break;
            case "camera":
                string[] rgb = line.Trim().Split(' ');
                // Three 0–255 values are scaled to Color's 0–1 range: 255 128 0 gives (1, 0.502,
                // 0).
                CameraDevice.Instance.Feed(new Color(Number(rgb[1]) / 255f, Number(rgb[2]) / 255f, Number(rgb[3]) / 255f));
                break;
            // A non-null rest means the name held a space, so it is joined back: "show NoteButton1
            // Label" finds "NoteButton1 Label".
            case "show": Console.Write(Show(rest == null ? go : Find(name + " " + rest))); break;
            // Unknown commands end without a frame.
            default: Console.WriteLine("unknown command: " + line); return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The object's state and its components' public values: the stand-in for the screen.</summary>
    public static string Show(GameObject go)
    {
        if (!go) return "nothing of that name\n";
        StringBuilder text = new StringBuilder();
        text.AppendLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " at " + go.transform.localPosition + " turned " + go.transform.localEulerAngles);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Transform is skipped; its position and angles are already in the header line.
            if (c is Transform) continue;
            text.Append("  " + c.GetType().Name + ":");
            // Walks from the concrete type up to Component, which is left out. DeclaredOnly lists
            // each member once, at the level that declares it, most-derived first.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value;
                    if (m is FieldInfo) value = ((FieldInfo)m).GetValue(c);
                    else if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0) value = ((PropertyInfo)m).GetValue(c);
                    else continue;
                    text.Append(" " + m.Name + "=" + Format(value));
                }
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    /// <summary>
    /// Order matters. Textures and materials get summaries before the general object case. Strings
    /// are caught before the IEnumerable test, since a string is enumerable and would otherwise
    /// print as a list of characters.
    /// </summary>
    static string Format(object value)
    {
        UnityEngine.Object o = value as UnityEngine.Object;
        Texture2D texture = value as Texture2D;
        Material material = value as Material;
        if (texture) return texture.width + "x" + texture.height + " image, first pixel " + texture.GetPixels()[0];
        if (material) return material.name + " (" + material.color + ", queue " + material.renderQueue + ")";
        // A reference that is not null yet tests false as an object prints as "null"; otherwise
        // its name is printed.
        if ((object)o != null) return o ? o.name : "null";
        if (value is string || value == null) return value == null ? "null" : "\"" + value + "\"";
        if (!(value is IEnumerable)) return value.ToString();
        StringBuilder items = new StringBuilder("[");
        // Length above 1 means an item follows "[", so commas fall only between items, and nested
        // collections recurse: two ints give "[1, 2]".
        foreach (object item in (IEnumerable)value) items.Append((items.Length > 1 ? ", " : "") + Format(item));
        return items + "]";
    }
}
