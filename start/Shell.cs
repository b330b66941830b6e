/*
 * Drives the built game from typed text. Start resets the host, the recorded Android calls and the
 * static pause count, points persistentDataPath at a given or fresh save folder, builds the menu
 * scene and runs one second of frames. Run splits a line into a command word and its argument and
 * dispatches it. It returns all printed lines plus any Android calls and script errors recorded
 * meanwhile, found by counting both lists before and after. Paths are slash-separated object names
 * from a scene root, resolved by Find.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The typed commands: builds the menu scene for a save folder and runs one command line at a time.
public static class Shell
{
    /// <summary>
    /// The span Host.Run is given after each click, drag or back, so animations and tweens can
    /// advance before the next command.
    /// </summary>
    public const float ClickTime = 0.5f;

    public static void Start(string saveDir = null, bool android = false)
    {
        Host.Reset();
        AndroidJavaClass.Calls.Clear();
        // A new start is a new process: the game's static pause count starts from zero.
        typeof(TimeScaleTool).GetField("pauseNum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
        if (android) Application.platform = RuntimePlatform.Android;
        // Without a folder, each start gets its own GUID-named temp folder, so saves from separate
        // starts do not share files.
        if (string.IsNullOrEmpty(saveDir)) saveDir = Path.Combine(Path.GetTempPath(), "brawler-save-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        MenuScene.Build();
        Host.Run(1f);
    }

    public static string Run(string line)
    {
        var sb = new StringBuilder();
        // Counts are taken before the command, so only entries added by this line are reported.
        int errors = Host.Errors.Count, calls = AndroidJavaClass.Calls.Count;
        line = line.Trim();
        int sp = line.IndexOf(' ');
        // "drag Canvas/Heroes 120" gives cmd "drag" and arg "Canvas/Heroes 120"; a bare "show"
        // gives an empty arg.
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        try
        {
            switch (cmd)
            {
                case "show": Show(sb); break;
                case "click": Click(arg, sb); break;
                case "drag": Drag(arg, sb); break;
                case "back": Input.PressKey(KeyCode.Escape); Host.Run(ClickTime); break;
                // Invariant culture makes "0.5" parse the same under any locale; a bad number
                // throws and is reported by the catch.
                case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                default: sb.AppendLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) { Report(e, sb); }
        // These run after the catch, so calls and script errors are listed even when the command
        // itself threw.
        for (int i = calls; i < AndroidJavaClass.Calls.Count; i++) sb.AppendLine("android: " + AndroidJavaClass.Calls[i]);
        for (int i = errors; i < Host.Errors.Count; i++) sb.AppendLine("error in a script: " + Host.Errors[i].GetType().Name + ": " + Host.Errors[i].Message);
        return sb.ToString();
    }

    static void Report(Exception e, StringBuilder sb)
    {
        // Reflective calls wrap the script's exception, so the inner one is reported instead.
        if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
        sb.AppendLine("exception: " + e.GetType().Name + ": " + e.Message);
        sb.AppendLine(e.StackTrace);
    }

    // A handler's exception is reported and the frames still run, as Unity logs it and goes on.
    static bool Call(Func<bool> f, StringBuilder sb)
    {
        // Returning true after an exception keeps Click from also printing "not clickable".
        try { return f(); } catch (Exception e) { Report(e, sb); return true; }
    }

    static void Click(string path, StringBuilder sb)
    {
        var go = Find(path);
        var b = go == null ? null : go.GetComponent<Button>();
        if (b == null) { sb.AppendLine("no button at " + path); return; }
        if (!Call(b.Click, sb)) sb.AppendLine("button not clickable (hidden or disabled): " + path);
        Host.Run(ClickTime);
    }

    static void Drag(string arg, StringBuilder sb)
    {
        // The last space splits off DX, so a path with spaces still works: "Canvas/Hero List 120"
        // gives path "Canvas/Hero List" and dx 120.
        int sp = arg.LastIndexOf(' ');
        string path = sp < 0 ? arg : arg.Substring(0, sp);
        float dx;
        if (sp < 0 || !float.TryParse(arg.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out dx)) { sb.AppendLine("usage: drag PATH DX"); return; }
        var go = Find(path);
        var d = go == null ? null : go.GetComponent<DragTrigger>();
        if (d == null) { sb.AppendLine("nothing to drag at " + path); return; }
        if (!go.activeInHierarchy) { sb.AppendLine("not shown: " + path); return; }
        var e = new BaseEventData { selectedObject = go };
        // The drag always starts at the screen centre and moves only horizontally by dx.
        var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // On Android the scripts read one touch along the same path.
        bool touch = Application.platform == RuntimePlatform.Android;
        Input.mousePosition = start;
        if (touch) Input.SetTouches(new Vector2(start.x, start.y));
        // Order matters: begin, one frame, move the pointer, drag, one frame, end. onDrag sees the
        // moved position because the pointer is updated first.
        if (d.onBeginDrag != null) Call(() => { d.onBeginDrag(e); return true; }, sb);
        Host.Step(Host.FrameTime);
        Input.mousePosition = start + new Vector3(dx, 0, 0);
        if (touch) Input.SetTouches(new Vector2(start.x + dx, start.y));
        if (d.onDrag != null) Call(() => { d.onDrag(e); return true; }, sb);
        Host.Step(Host.FrameTime);
        if (d.onEndDrag != null) Call(() => { d.onEndDrag(e); return true; }, sb);
        // Touches are cleared so later frames do not see a finger still down.
        Input.SetTouches();
        Host.Run(ClickTime);
    }

    public static GameObject Find(string path)
    {
        // Each step takes the first child with a matching name, so duplicate names resolve to the
        // earliest; leading and trailing slashes are ignored.
        var names = path.Trim('/').Split('/');
        Transform cur = null;
        foreach (var r in Host.Roots()) if (r.name == names[0]) { cur = r.transform; break; }
        for (int i = 1; cur != null && i < names.Length; i++)
        {
            Transform next = null;
            for (int c = 0; c < cur.childCount && next == null; c++)
                if (cur.GetChild(c).name == names[i]) next = cur.GetChild(c);
            cur = next;
        }
        return cur == null ? null : cur.gameObject;
    }

    public static string Show()
    {
        var sb = new StringBuilder();
        Show(sb);
        return sb.ToString();
    }

    static void Show(StringBuilder sb)
    {
        foreach (var r in Host.Roots()) Show(r.transform, r.name, sb);
    }

    static void Show(Transform t, string path, StringBuilder sb)
    {
        // activeSelf is checked at every level, so an inactive object hides its whole branch.
        if (!t.gameObject.activeSelf) return;
        var txt = t.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (txt != null && txt.enabled) sb.AppendLine("text   " + path + " = " + (txt.text ?? "").Replace("\n", "\\n"));
        var img = t.GetComponent<Image>();
        if (img != null && img.enabled)
            sb.AppendLine("image  " + path + " sprite=" + (img.sprite == null ? "none" : img.sprite.name) + " fill=" + img.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        var b = t.GetComponent<Button>();
        if (b != null) sb.AppendLine("button " + path + (b.enabled && b.interactable ? "" : " (disabled)"));
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            Show(c, path + "/" + c.name, sb);
        }
    }
}
