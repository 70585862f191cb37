/*
 * Drives the game from typed lines. Launch rebuilds the engine's scene list and opens the first
 * registered scene. Each Execute call then turns one line into a button click, a message, an
 * animator tag, a key or a wait. Press finds a shown Button by its wired method and argument, then
 * calls that method on a live component that ScriptType resolves from the type name. Show walks
 * the active hierarchy and prints what each object displays, and it clears animator triggers as it
 * goes, so each trigger is printed once.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity's player does it: scenes, frames on simulated time, and the player's
/// typed lines turned into button presses, animation events and animator states.
/// </summary>
public class Host
{
    /// <summary>
    /// Every command that acts on the game steps one frame of this length afterwards: press, event,
    /// state, key and add. Wait runs its seconds in steps of this length, while show, prefs and
    /// quit don't advance time.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>Registers the scenes (build index 0 is Loading) and opens scene 0.</summary>
    public void Launch()
    {
        Engine.Reset();
        // The list is emptied before Register, which only appends, so a second Launch doesn't
        // leave each of the four scenes listed twice.
        Engine.Scenes.Clear();
        Scenes.Register();
        // The first registered entry is Loading, so the session always starts in the loading
        // scene.
        Engine.Load(Engine.Scenes[0].name);
        Engine.Step(FrameTime);
    }

    /// <summary>Runs one command; false on quit.</summary>
    public bool Execute(string line)
    {
        // A null separator array splits on any whitespace, and empty pieces are dropped, so "
        // press   A.B  " yields two words. Blank lines and lines starting with # do nothing and
        // keep the session running.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0].ToLowerInvariant())
        {
            // Every word after the target is rejoined with single spaces, so "press A.B big  red"
            // passes "big red". With no third word the argument is null, and only a button wired
            // with no argument (or an empty one) matches.
            case "press" when w.Length >= 2: Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
            case "event" when w.Length == 3: Wrestler(w[1])?.SendMessage(w[2]); Engine.Step(FrameTime); break;
            case "state" when w.Length == 3:
                var animator = Wrestler(w[1])?.GetComponent<Animator>();
                // "-" stands for an empty tag, since an empty word can't be typed. With no such
                // wrestler or no Animator, nothing is set but the frame still steps.
                if (animator) animator.stateTag = w[2] == "-" ? "" : w[2];
                Engine.Step(FrameTime);
                break;
            // A key name that doesn't parse, ignoring case, makes the when clause false, so the
            // line falls to the usage message instead of failing. An unparsable wait works the
            // same way.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode key): Input.PressKey(key); Engine.Step(FrameTime); break;
            // Seconds are read with the invariant culture, so "0.5" parses the same under any
            // locale.
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s): Engine.Run(s, FrameTime); break;
            case "show": Show(); break;
            case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value); break;
            case "add" when w.Length == 2: Add(w[1]); break;
            case "quit": return false;
            default: Console.WriteLine("? press Component.Method [arg] | event Player|Opponent Method | state Player|Opponent Tag|- | key L | wait SECONDS | show | prefs | add Component | quit"); break;
        }
        return true;
    }

    /// <summary>
    /// Searches the game's assembly (the one holding UIHandler) for a Component type whose short or
    /// full name matches, ignoring case. The first match in GetTypes order wins, and null means
    /// there is none.
    /// </summary>
    static Type ScriptType(string name)
        => typeof(UIHandler).Assembly.GetTypes().FirstOrDefault(t => typeof(Component).IsAssignableFrom(t)
            && (t.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || t.FullName.Equals(name, StringComparison.OrdinalIgnoreCase)));

    static GameObject Wrestler(string tag)
    {
        // Tags match exactly, so the typed word is normalized first: "OPPONENT" or "opponent"
        // becomes "Opponent".
        var go = GameObject.FindGameObjectWithTag(char.ToUpperInvariant(tag[0]) + tag.Substring(1).ToLowerInvariant());
        if (!go) Console.WriteLine("no " + tag + " in the scene");
        return go;
    }

    /// <summary>
    /// A click on the current scene's shown button that is wired to that method and argument: the
    /// method runs on the first active, enabled component of that type, the argument converted.
    /// </summary>
    static void Press(string target, string arg)
    {
        // Only buttons that pass Shown count. Several pages wire their Home, Retry or Close the
        // same way, and this filter tells them apart because only the open page's button is
        // active. A missing typed argument and an empty wired argument both compare as "".
        Button button = Engine.SceneObjects().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b && Shown(b)
            && target.Equals(b.onClickMethod, StringComparison.OrdinalIgnoreCase) && (arg ?? "").Equals(b.onClickArgument ?? "", StringComparison.OrdinalIgnoreCase));
        // A matched button's method equals the target, and the scenes wire it as
        // "Component.Method". So the last dot splits "PlayerController.OnButtonInput" at index 16
        // into the type "PlayerController" and the method "OnButtonInput".
        int dot = target.LastIndexOf('.');
        Type type = button ? ScriptType(target.Substring(0, dot)) : null;
        // The call goes to the first active, enabled instance of that type anywhere in the scene,
        // not to a component on the button itself.
        var script = type == null ? null : Engine.SceneObjects().Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent(type) as MonoBehaviour).FirstOrDefault(c => c && c.enabled);
        if (!script) { Console.WriteLine("no active button for " + target + (arg == null ? "" : " " + arg)); return; }
        // The button's stored argument is passed instead of the typed one, so typing "PUNCH" still
        // calls with the wired "punch".
        Engine.Call(script, button.onClickMethod.Substring(dot + 1), arg == null ? null : new object[] { button.onClickArgument });
        Engine.Step(FrameTime);
    }

    /// <summary>Shown: active, no scale of zero up its parents, its image enabled and the button interactable.</summary>
    static bool Shown(Button button)
    {
        // A zero x scale on the button or on any ancestor hides it even while it is active; only
        // the x axis is checked.
        for (Transform t = button.transform; t != null; t = t.parent)
            if (t.localScale.x == 0) return false;
        var image = button.GetComponent<Image>();
        // A button without an Image counts as shown as long as it is active and interactable.
        return button.gameObject.activeInHierarchy && button.interactable && (!image || image.enabled);
    }

    static void Add(string name)
    {
        Type type = ScriptType(name);
        if (type == null) { Console.WriteLine("no script " + name); return; }
        // The new object takes the type's short name and holds only that component next to its
        // transform.
        Engine.Build(() => { var go = new GameObject(type.Name); go.AddComponent(type); return go; }, false);
        Engine.Step(FrameTime);
    }

    /// <summary>The active objects with their texts, bar fills, sprites, alphas, renderers, world places and animator values.</summary>
    public static void Show()
    {
        // The time scale is printed only when it differs from 1.
        Console.WriteLine("scene " + Engine.CurrentScene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + (Time.timeScale != 1 ? ", timeScale " + Time.timeScale : ""));
        // Only active roots start the walk; children are reached by recursion, which indents them
        // one level per generation.
        foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root, 1);
    }

    static void Show(GameObject go, int depth)
    {
        // Bare points (a transform and nothing active under it) are left out.
        if (go.GetComponents<Component>().Length == 1 && !go.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf)) return;
        var parts = new System.Collections.Generic.List<string> { go.name };
        if (go.transform.localScale.x == 0) parts.Add("(scale 0)");
        var rect = (RectTransform)go.transform;
        // Position and size are printed only for objects with an Image, and only when they differ
        // from zero and from 100x100 respectively.
        if (go.GetComponent<Image>() && rect.anchoredPosition != Vector2.zero) parts.Add("at " + rect.anchoredPosition);
        if (go.GetComponent<Image>() && rect.sizeDelta != new Vector2(100, 100)) parts.Add("size " + rect.sizeDelta);
        // World positions are printed for the camera and the two tagged wrestlers, since these
        // move in world space.
        if (go.GetComponent<Camera>() || go.tag == "Player" || go.tag == "Opponent") parts.Add("world " + go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                // An empty Text matches no case and adds nothing to the line.
                case Text t when t.text != "": parts.Add("\"" + t.text + "\""); break;
                case TMPro.TextMeshPro t: parts.Add("\"" + t.text + "\""); break;
                case TextMesh t: parts.Add("\"" + t.text + "\""); break;
                case Image i:
                    if (!i.enabled) parts.Add("(image off)");
                    if (i.fillAmount < 1) parts.Add("fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                    if (i.sprite) parts.Add("sprite " + i.sprite.name);
                    if (i.color.a < 1) parts.Add("alpha " + i.color.a.ToString("0.00", CultureInfo.InvariantCulture));
                    break;
                case Renderer r: parts.Add("[" + (r.enabled ? "on" : "off") + (r.material.mainTexture ? " texture " + r.material.mainTexture.name : "") + "]"); break;
                case Button b when !b.interactable: parts.Add("(disabled)"); break;
                case Animator a when a.ToString() != "" || a.stateTag != "" || a.triggers.Count > 0:
                    // Shown triggers count as played.
                    parts.Add("[" + a + (a.stateTag != "" ? " state " + a.stateTag : "") + (a.triggers.Count > 0 ? " triggers " + string.Join(",", a.triggers) : "") + "]");
                    a.triggers.Clear();
                    break;
                case CanvasGroup g when g.alpha < 1: parts.Add("alpha " + g.alpha.ToString("0.00", CultureInfo.InvariantCulture)); break;
            }
        }
        // Roots are at depth 1, so they get two spaces of indent, and each level below adds two
        // more.
        Console.WriteLine(new string(' ', depth * 2) + string.Join(" ", parts));
        // Only children that are activeSelf are walked. Their parent is already active in the
        // hierarchy here, so this amounts to activeInHierarchy.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
}
