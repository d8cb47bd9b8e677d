// The host that does Unity's part: the commands a user types (wait S, click NAME, show), also used by the tests.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// Runs one command line: "wait S", "click NAME" or "show"; anything else prints "unknown command".
    public static void Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        if (cmd == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Engine.Run(s);
        else if (cmd == "click")
        {
            var b = FindButton(arg);
            if (b == null) output.WriteLine("no button " + arg);
            else Engine.Click(b);
        }
        else if (cmd == "show") Show(output);
        else output.WriteLine("unknown command " + line);
        output.Flush();
    }

    /// Names from the root to t joined by '/'.
    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// The first active-in-hierarchy, enabled, interactable button named name or whose path ends in "/" + name.
    public static Button FindButton(string name)
    {
        foreach (var go in Engine.Objects)
        {
            var b = go.GetComponent<Button>();
            if (b != null && b.IsInteractable() && (go.name == name || PathOf(go.transform).EndsWith("/" + name))) return b;
        }
        return null;
    }

    /// Prints "scene NAME", each active Text and TextMesh as "path = text", then each active interactable button as "[path]".
    public static void Show(TextWriter o)
    {
        o.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var go in Engine.Objects)
        {
            if (!go.activeInHierarchy) continue;
            var t = go.GetComponent<Text>();
            if (t != null && t.enabled) o.WriteLine(PathOf(go.transform) + " = " + t.text);
            var m = go.GetComponent<TextMesh>();
            if (m != null) o.WriteLine(PathOf(go.transform) + " = " + m.text);
        }
        foreach (var go in Engine.Objects)
        {
            var b = go.GetComponent<Button>();
            if (b != null && b.IsInteractable()) o.WriteLine("[" + PathOf(go.transform) + "]");
        }
    }
}
