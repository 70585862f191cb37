using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity's player does it: scenes, frames on simulated time, and the player's
/// typed lines turned into button presses, animation events and animator states.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30;

    /// <summary>Registers the scenes (build index 0 is Loading) and opens scene 0.</summary>
    public void Launch()
    {
        Engine.Reset();
        Engine.Scenes.Clear();
        Scenes.Register();
        Engine.Load(Engine.Scenes[0].name);
        Engine.Step(FrameTime);
    }

    /// <summary>Runs one command; false on quit.</summary>
    public bool Execute(string line)
    {
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0].ToLowerInvariant())
        {
            case "press" when w.Length >= 2: Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
            case "event" when w.Length == 3: Wrestler(w[1])?.SendMessage(w[2]); Engine.Step(FrameTime); break;
            case "state" when w.Length == 3:
                var animator = Wrestler(w[1])?.GetComponent<Animator>();
                if (animator) animator.stateTag = w[2] == "-" ? "" : w[2];
                Engine.Step(FrameTime);
                break;
            case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode key): Input.PressKey(key); Engine.Step(FrameTime); break;
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s): Engine.Run(s, FrameTime); break;
            case "show": Show(); break;
            case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value); break;
            case "add" when w.Length == 2: Add(w[1]); break;
            case "quit": return false;
            default: Console.WriteLine("? press Component.Method [arg] | event Player|Opponent Method | state Player|Opponent Tag|- | key L | wait SECONDS | show | prefs | add Component | quit"); break;
        }
        return true;
    }

    static Type ScriptType(string name)
        => typeof(UIHandler).Assembly.GetTypes().FirstOrDefault(t => typeof(Component).IsAssignableFrom(t)
            && (t.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || t.FullName.Equals(name, StringComparison.OrdinalIgnoreCase)));

    static GameObject Wrestler(string tag)
    {
        var go = GameObject.FindGameObjectWithTag(char.ToUpperInvariant(tag[0]) + tag.Substring(1).ToLowerInvariant());
        if (!go) Console.WriteLine("no " + tag + " in the scene");
        return go;
    }

    /// <summary>A button's onClick: the method of the first active, enabled component of that type, the argument converted.</summary>
    static void Press(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        Type type = dot > 0 ? ScriptType(target.Substring(0, dot)) : null;
        var script = type == null ? null : Engine.SceneObjects().Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent(type) as MonoBehaviour).FirstOrDefault(c => c && c.enabled);
        MethodInfo method = script?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name.Equals(target.Substring(dot + 1), StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null) { Console.WriteLine("no active button for " + target + (arg == null ? "" : " " + arg)); return; }
        Engine.Call(script, method.Name, arg == null ? null : new object[] { arg });
        Engine.Step(FrameTime);
    }

    static void Add(string name)
    {
        Type type = ScriptType(name);
        if (type == null) { Console.WriteLine("no script " + name); return; }
        Engine.Build(() => { var go = new GameObject(type.Name); go.AddComponent(type); return go; }, false);
        Engine.Step(FrameTime);
    }

    /// <summary>The active objects with their texts, bar fills, sprites and animator values.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + Engine.CurrentScene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + (Time.timeScale != 1 ? ", timeScale " + Time.timeScale : ""));
        foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root, 1);
    }

    static void Show(GameObject go, int depth)
    {
        // Bare points (a transform and nothing active under it) are left out.
        if (go.GetComponents<Component>().Length == 1 && !go.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf)) return;
        var parts = new System.Collections.Generic.List<string> { go.name };
        if (go.transform.localScale.x == 0) parts.Add("(scale 0)");
        var rect = (RectTransform)go.transform;
        if (go.GetComponent<Image>() && rect.anchoredPosition != Vector2.zero) parts.Add("at " + rect.anchoredPosition);
        if (go.GetComponent<Image>() && rect.sizeDelta != new Vector2(100, 100)) parts.Add("size " + rect.sizeDelta);
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t when t.text != "": parts.Add("\"" + t.text + "\""); break;
                case TMPro.TextMeshPro t: parts.Add("\"" + t.text + "\""); break;
                case TextMesh t: parts.Add("\"" + t.text + "\""); break;
                case Image i when i.fillAmount < 1: parts.Add("fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)); break;
                case Image i when i.sprite: parts.Add("sprite " + i.sprite.name); break;
                case Button b when !b.interactable: parts.Add("(disabled)"); break;
                case Animator a when a.ToString() != "" || a.stateTag != "" || a.triggers.Count > 0:
                    // Shown triggers count as played.
                    parts.Add("[" + a + (a.stateTag != "" ? " state " + a.stateTag : "") + (a.triggers.Count > 0 ? " triggers " + string.Join(",", a.triggers) : "") + "]");
                    a.triggers.Clear();
                    break;
                case CanvasGroup g when g.alpha < 1: parts.Add("alpha " + g.alpha.ToString("0.00", CultureInfo.InvariantCulture)); break;
            }
        }
        Console.WriteLine(new string(' ', depth * 2) + string.Join(" ", parts));
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
}
