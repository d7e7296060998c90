// The typed commands a person drives the game with (README lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each handler changes the game's input or reads its state, then usually runs a frame or more so
/// the game reacts before the reply is printed; replies go to output, and logShown is the only
/// state kept between commands.
/// </summary>
public class Commands
{
    /// <summary>
    /// Every reply and event line goes here.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Count of log entries already printed, so a plain log command prints only the entries added
    /// since the last one.
    /// </summary>
    int logShown;

    public Commands(TextWriter output)
    {
        this.output = output;
        // A problem with a message of several lines is printed as one line: its type and its first
        // line only.
        Host.Problem += e => output.WriteLine("! " + e.type + ": " + FirstLine(e.message));
        Application.UrlOpened += url => output.WriteLine("url " + url);
    }

    /// <summary>
    /// Cuts at the first '\n' and drops a trailing '\r', so "a\r\nb" gives "a"; a string with no
    /// newline comes back whole.
    /// </summary>
    static string FirstLine(string s)
    {
        int n = s.IndexOf('\n');
        return n < 0 ? s : s.Substring(0, n).TrimEnd('\r');
    }

    void Say(string s) { output.WriteLine(s); }

    // Runs one command line; false ends the session.
    public bool Run(string line)
    {
        // A '#' anywhere starts a comment, so no command argument can contain '#'.
        int comment = line.IndexOf('#');
        if (comment >= 0) line = line.Substring(0, comment);
        line = line.Trim();
        // A blank or comment-only line does nothing and keeps the session going.
        if (line.Length == 0) return true;
        if (Host.Options != null && Host.Options.Echo) Say("> " + line);
        // Splits into at most two pieces: the command word and the rest with its inner spaces
        // intact, so paths and texts may contain spaces.
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Command words are case-insensitive; their arguments are not lowered.
        string cmd = parts[0].ToLowerInvariant();
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                case "frames": EngineRuntime.RunFrames(Int(rest, 1)); break;
                case "wait": EngineRuntime.RunSeconds(Float(rest, 1f)); break;
                case "wait-real": WaitReal(Float(rest, 1f)); break;
                case "wait-scene": WaitScene(rest); break;
                case "wait-text": WaitText(rest); break;
                case "press": Input.PressKey(Key(rest)); EngineRuntime.RunFrames(1); break;
                case "release": Input.ReleaseKey(Key(rest)); EngineRuntime.RunFrames(1); break;
                // A key tap is a press, a frame, a release and another frame, so the game sees the
                // key down and up in different frames.
                case "key":
                    Input.PressKey(Key(rest)); EngineRuntime.RunFrames(1);
                    Input.ReleaseKey(Key(rest)); EngineRuntime.RunFrames(1);
                    break;
                case "button": Button(rest); break;
                case "button-down": Devices.ControllerButton(rest, true); EngineRuntime.RunFrames(1); break;
                case "button-up": Devices.ControllerButton(rest, false); EngineRuntime.RunFrames(1); break;
                // Any argument but exactly "off", an empty one included, turns the controller on.
                case "controller": Devices.SetController(rest != "off"); Say("controller " + (rest != "off" ? "on" : "off")); break;
                case "click": Click(rest); break;
                case "type": TypeText(rest); break;
                case "aim": Aim(rest); break;
                case "aim-text": AimText(rest); break;
                case "scene": Say("scene " + SceneManager.GetActiveScene().name); break;
                case "texts": Texts(rest); break;
                case "find": FindCmd(rest); break;
                case "tree": Tree(rest); break;
                case "log": Log(rest == "all"); break;
                case "prefs": Say(rest + " = " + Prefs(rest)); break;
                case "time": Say("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " frame " + Time.frameCount); break;
                case "quit": case "exit": return false;
                default: Say("? unknown command: " + cmd); break;
            }
        }
        catch (Exception e)
        {
            // Any exception from parsing an argument or running a handler becomes a "? message"
            // reply, and the session goes on.
            Say("? " + e.Message);
        }
        // Even after a successful command, the session ends once the game has asked to quit.
        return !EngineRuntime.QuitRequested;
    }

    /// <summary>
    /// An empty argument gives the default; text that is not a number throws, and Run reports it.
    /// </summary>
    static int Int(string s, int d) { return s.Length == 0 ? d : int.Parse(s, CultureInfo.InvariantCulture); }
    static float Float(string s, float d) { return s.Length == 0 ? d : float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string name)
    {
        // A single letter maps to its lowercase character code, so "A" and "a" both give
        // (KeyCode)'a'.
        if (name.Length == 1 && char.IsLetter(name[0])) return (KeyCode)char.ToLowerInvariant(name[0]);
        // Longer names such as "Space" or "return" are matched case-insensitively against the
        // KeyCode names.
        if (Enum.TryParse(name, true, out KeyCode k)) return k;
        throw new ArgumentException("unknown key " + name);
    }

    void WaitScene(string rest)
    {
        string[] p = rest.Split(' ');
        // wait-scene NAME [seconds] splits on spaces, so the scene name cannot contain one; the
        // limit defaults to 60.
        float max = p.Length > 1 ? Float(p[1], 60f) : 60f;
        bool ok = EngineRuntime.RunUntil(() => SceneManager.GetActiveScene().name == p[0], max);
        Say(ok ? "scene " + p[0] : "? scene is still " + SceneManager.GetActiveScene().name);
    }

    // wait-real SECONDS: runs frames at the pace of real time (one frame step each), so that what
    // reaches the game from outside the program meanwhile, such as a datagram on loopback, is taken.
    void WaitReal(float seconds)
    {
        // Flushes first, so whoever reads the output has every earlier line before this blocking
        // wait.
        output.Flush();
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int frames = 0; clock.Elapsed.TotalSeconds < seconds && !EngineRuntime.QuitRequested; frames++)
        {
            EngineRuntime.RunFrames(1);
            // ahead is the time the frames run so far should take at FrameStep, minus the real
            // time spent; with a step of 0.02 and 0.05 s gone after three frames it sleeps 0.01 s,
            // and when behind it does not sleep.
            double ahead = (frames + 1) * EngineRuntime.FrameStep - clock.Elapsed.TotalSeconds;
            if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    // wait-text TEXT [seconds]: runs until a shown text contains TEXT.
    void WaitText(string rest)
    {
        float max = 60f;
        int sp = rest.LastIndexOf(' ');
        // The last word becomes the time limit only when it parses as a number, so "wait-text
        // Level 2" waits 2 s for "Level"; a one-word text is never taken as a limit.
        if (sp > 0 && float.TryParse(rest.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float m)) { max = m; rest = rest.Substring(0, sp); }
        string want = rest;
        // Case-sensitive substring test over every active root; ShownTexts is lazy, so each check
        // reads the texts afresh.
        bool ok = EngineRuntime.RunUntil(() => ShownTexts(null).Any(t => t.Item2.Contains(want)), max);
        Say(ok ? "shown: " + want : "? not shown: " + want);
    }

    void Button(string rest)
    {
        // button NAME [seconds]: holds the button for that much game time plus one frame, then
        // releases it and runs one more frame.
        string[] p = rest.Split(' ');
        Devices.ControllerButton(p[0], true);
        EngineRuntime.RunSeconds(p.Length > 1 ? Float(p[1], 0f) : 0f);
        EngineRuntime.RunFrames(1);
        Devices.ControllerButton(p[0], false);
        EngineRuntime.RunFrames(1);
    }

    void Click(string path)
    {
        GameObject go = Objects.Find(path);
        if (go == null) { Say("? no active object " + path); return; }
        bool reacted = UIInput.Click(go);
        Say(reacted ? "clicked " + Objects.PathOf(go) : "? nothing reacted at " + Objects.PathOf(go));
        EngineRuntime.RunFrames(1);
    }

    void TypeText(string rest)
    {
        // The first space ends the path, so the path cannot contain spaces; with no text the field
        // is typed an empty string.
        int sp = rest.IndexOf(' ');
        string path = sp < 0 ? rest : rest.Substring(0, sp);
        string text = sp < 0 ? "" : rest.Substring(sp + 1);
        GameObject go = Objects.Find(path);
        if (go == null) { Say("? no active object " + path); return; }
        Say(UIInput.Type(go, text) ? "typed into " + Objects.PathOf(go) : "? no input field at " + path);
        EngineRuntime.RunFrames(1);
    }

    // aim PATH [X Y Z]: at the middle of the object's body (its collider) where it has one, or at
    // the point X Y Z metres from the object along the world axes.
    void Aim(string path)
    {
        string[] p = path.Split(' ');
        Vector3? offset = null;
        // Only with more than three words and a numeric last word are the last three taken as X Y
        // Z; "aim Enemy 0 1 0" aims 1 m above Enemy, and the rest rejoined is the path.
        if (p.Length > 3 && float.TryParse(p[p.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
        {
            offset = new Vector3(Float(p[p.Length - 3], 0f), Float(p[p.Length - 2], 0f), z);
            path = string.Join(" ", p, 0, p.Length - 3);
        }
        AimAt(Objects.Find(path), path, offset);
    }

    // aim-text TEXT: aims at the text shown in the world (a TextMesh) that reads TEXT.
    void AimText(string text)
    {
        // Exact text match on the first TextMesh found under the active roots; objects inside
        // inactive ones are skipped.
        TextMesh shown = Objects.Roots().SelectMany(r => r.GetComponentsInChildren<TextMesh>()).FirstOrDefault(t => t.text == text);
        AimAt(shown != null ? shown.gameObject : null, text, null);
    }

    void AimAt(GameObject go, string what, Vector3? offset)
    {
        if (go == null) { Say("? no active object " + what); return; }
        // Only the first enabled collider counts; disabled ones are ignored.
        Collider body = go.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
        // An offset wins, then the collider's bounds centre, then the object's own position.
        Devices.AimAt(offset.HasValue ? go.transform.position + offset.Value : body != null ? body.bounds.center : go.transform.position);
        EngineRuntime.RunFrames(2);
        Say("aimed at " + Objects.PathOf(go));
    }

    static IEnumerable<(string, string)> ShownTexts(string path)
    {
        // A null or empty path scans every active root; otherwise only the one found object,
        // skipped if it is not found.
        IEnumerable<GameObject> roots = path == null || path.Length == 0 ? Objects.Roots() : new[] { Objects.Find(path) };
        foreach (GameObject r in roots)
        {
            if (r == null) continue;
            // A UI Text counts only when enabled and non-empty; a TextMesh counts whenever its
            // text is non-empty.
            foreach (Text t in r.GetComponentsInChildren<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) yield return (Objects.PathOf(t.gameObject), t.text);
            foreach (TextMesh t in r.GetComponentsInChildren<TextMesh>())
                if (!string.IsNullOrEmpty(t.text)) yield return (Objects.PathOf(t.gameObject), t.text);
        }
    }

    void Texts(string path)
    {
        int n = 0;
        // Newlines are escaped so each text stays on one output line.
        foreach (var t in ShownTexts(path)) { Say(t.Item1 + ": " + t.Item2.Replace("\n", "\\n")); n++; }
        if (n == 0) Say("(no text shown)");
    }

    void FindCmd(string path)
    {
        GameObject go = Objects.Find(path);
        if (go == null) { Say("? no active object " + path); return; }
        Graphic g = go.GetComponents<Graphic>().FirstOrDefault();
        // The colour comes from the first Graphic, else from the first renderer's shared material;
        // with neither, no colour is printed.
        Color? c = g != null ? g.color : go.GetComponents<Renderer>().FirstOrDefault()?.sharedMaterial?.color;
        Toggle toggle = go.GetComponents<Toggle>().FirstOrDefault();
        // Each extra part appears only when it applies; fill is shown only below 1.
        Say("found " + Objects.PathOf(go)
            + (c != null ? " color " + c.Value.r.ToString("0.##", CultureInfo.InvariantCulture) + "," + c.Value.g.ToString("0.##", CultureInfo.InvariantCulture) + "," + c.Value.b.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (g is Image im && im.sprite != null ? " sprite " + im.sprite.name : "")
            + (toggle != null ? " on=" + toggle.isOn : "")
            + (go.GetComponents<Slider>().FirstOrDefault() is Slider sl ? " value " + sl.value.ToString("0.#", CultureInfo.InvariantCulture) : "")
            + (g is Image fi && fi.fillAmount < 1f ? " fill " + fi.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
    }

    void Tree(string rest)
    {
        string[] p = rest.Split(' ');
        // tree [PATH [depth]] defaults to depth 2; since an empty first word lists the roots, a
        // depth can be given only together with a path.
        int depth = p.Length > 1 ? Int(p[1], 2) : 2;
        // A path that finds nothing prints nothing.
        IEnumerable<GameObject> roots = p[0].Length == 0 ? Objects.Roots() : new[] { Objects.Find(p[0]) };
        foreach (GameObject r in roots) if (r != null) TreeOf(r.transform, 0, depth);
    }

    void TreeOf(Transform t, int level, int depth)
    {
        // Lists the component type names, leaving out the Transform.
        var comps = t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        Say(new string(' ', level * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " [" + string.Join(", ", comps) + "]");
        // The root is level 0, so depth 2 prints the object, its children and its grandchildren.
        if (level >= depth) return;
        for (int i = 0; i < t.childCount; i++) TreeOf(t.GetChild(i), level + 1, depth);
    }

    void Log(bool all)
    {
        var entries = Debug.Entries;
        // If the log now holds fewer entries than logShown, nothing is printed and the count drops
        // to the new length; "log all" reprints everything.
        int from = all ? 0 : Math.Min(logShown, entries.Count);
        for (int i = from; i < entries.Count; i++) Say(entries[i].ToString());
        logShown = entries.Count;
    }

    static string Prefs(string key)
    {
        // A missing key prints "(none)"; when GetString yields null, the value is read as an int
        // instead.
        if (!PlayerPrefs.HasKey(key)) return "(none)";
        string s = PlayerPrefs.GetString(key, null);
        if (s != null) return s;
        return PlayerPrefs.GetInt(key).ToString(CultureInfo.InvariantCulture);
    }
}

// Finds objects by path: from a root of the loaded scenes ("GameMgr/2DRoot/..."), or else the
// first active object whose path ends with the given one ("LoginView/BluetoothConnectSure/SureBtn").
// It never makes objects, unlike the scripts' own look-ups under placeholders.
public static class Objects
{
    /// <summary>
    /// Only root objects that are active in the hierarchy are searched.
    /// </summary>
    public static IEnumerable<GameObject> Roots() { return EngineRuntime.RootObjects().Where(g => g.activeInHierarchy); }

    public static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        // Leading and trailing slashes are ignored.
        string[] parts = path.Trim('/').Split('/');
        foreach (GameObject root in Roots())
        {
            if (root.name != parts[0]) continue;
            Transform t = Walk(root.transform, parts, 1);
            if (t != null) return t.gameObject;
        }
        // Second pass: the path may start at any depth; the first match in depth-first child order
        // wins.
        foreach (GameObject root in Roots())
        {
            Transform t = Search(root.transform, parts);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Walk(Transform t, string[] parts, int from)
    {
        // At the end of the path the object counts only if it is active in the hierarchy.
        if (from == parts.Length) return t.gameObject.activeInHierarchy ? t : null;
        int seen = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            // If one matching child's subtree fails, the next sibling of that name is tried.
            if (!Named(c, parts[from], ref seen)) continue;
            Transform found = Walk(c, parts, from + 1);
            if (found != null) return found;
        }
        return null;
    }

    static Transform Search(Transform t, string[] parts)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return null;
        int seen = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            // A child matching the first part is tried as the path's start; if that fails, the
            // search goes on beneath it.
            Transform found = Named(c, parts[0], ref seen) ? Walk(c, parts, 1) : null;
            if (found == null) found = Search(c, parts);
            if (found != null) return found;
        }
        return null;
    }

    // A path part "Name[k]" is the k-th active one of the siblings so named (pooled copies share
    // a name); seen counts those met so far.
    static bool Named(Transform c, string part, ref int seen)
    {
        int k = 0, open = part.LastIndexOf('[');
        // "Enemy[2]" becomes part "Enemy" with k = 2; a bracket at position 0 or text that is not
        // a number leaves the part as written, with k = 0.
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out k)) part = part.Substring(0, open);
        if (c.name != part || !c.gameObject.activeInHierarchy) return false;
        // With k = 0 any active sibling of that name matches; otherwise only the k-th one, counted
        // in child order, does.
        return k == 0 || ++seen == k;
    }

    public static string PathOf(GameObject go)
    {
        var sb = new StringBuilder(go.name);
        // Walks up to the root, prefixing each parent's name; the result carries no [k] index.
        for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
        return sb.ToString();
    }
}
