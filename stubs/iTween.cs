// Stand-in for iTween (a third-party tween script, not served by any registry): a small working
// replacement with only the members the game calls. Each call adds one iTween component to the
// target that runs one tween in its Update, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutCubic, easeOutElastic, easeOutExpo, easeInQuint, easeOutSine }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Value, Move, Scale, Shake }

    Kind kind;
    Hashtable args;
    EaseType ease;
    LoopType loop;
    float duration, delay, elapsed;
    bool local, unscaled, paused, begun;
    Vector3 start, end;
    string onUpdate, onComplete;
    GameObject updateTarget, completeTarget;

    /// <summary>Arguments as key/value pairs; keys are case-insensitive ("Time" and "time" are one key).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[(string)args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Sends the number eased from "from" to "to" to the "onupdate" method each frame ("name" and "islocal" are ignored).</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Value);
        tween.start = new Vector3(Get(args, "from", 0f), 0, 0);
        tween.end = new Vector3(Get(args, "to", 0f), 0, 0);
        tween.onUpdate = Get<string>(args, "onupdate", null);
        tween.updateTarget = Get<GameObject>(args, "onupdatetarget", null);
        tween.begun = true;
    }

    /// <summary>Moves to "position", or along the given "x", "y" and "z" only; "islocal" moves localPosition.</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);

    /// <summary>Scales localScale to "scale" (the stand-in engine has only local scale).</summary>
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);

    /// <summary>Sets localScale to "scale" at once, then scales back to the present localScale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Scale);
        tween.end = target.transform.localScale;
        tween.start = tween.TargetOf(tween.end, "scale");
        target.transform.localScale = tween.start;
        tween.begun = true;
    }

    /// <summary>Jiggles the position randomly within "x", "y" and "z", fading out, then puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, Kind.Shake);

    /// <summary>Ends every tween on the object at once, without OnComplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Remove();
    }

    /// <summary>Holds every tween on the object where it is; they stay on it.</summary>
    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = true;
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        // A new move, scale or shake replaces the one of its kind running on the object, so the
        // last call wins (several values may run side by side).
        if (kind != Kind.Value)
        {
            foreach (iTween running in target.GetComponents<iTween>())
            {
                if (running.kind == kind) running.Remove();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.duration = Get(args, "time", 1f);
        tween.delay = Get(args, "delay", 0f);
        tween.ease = Get(args, "easetype", EaseType.easeOutExpo);
        tween.loop = kind == Kind.Shake ? LoopType.none : Get(args, "looptype", LoopType.none);
        tween.local = Get(args, "islocal", false);
        tween.unscaled = Get(args, "ignoretimescale", false);
        tween.onComplete = Get<string>(args, "oncomplete", null);
        tween.completeTarget = Get<GameObject>(args, "oncompletetarget", null);
        return tween;
    }

    /// <summary>The value under key, converted (numbers come as int, float or double; enums may come as names).</summary>
    static T Get<T>(Hashtable args, string key, T fallback)
        => args.Contains(key) ? (T)Engine.Convert(args[key], typeof(T)) : fallback;

    /// <summary>The vector under vectorKey (or current), with any single "x", "y" or "z" given replacing its axis.</summary>
    Vector3 TargetOf(Vector3 current, string vectorKey)
    {
        object v = args[vectorKey];
        Vector3 to = v is Vector2 v2 ? v2 : v is Vector3 v3 ? v3 : current;
        return new Vector3(Get(args, "x", to.x), Get(args, "y", to.y), Get(args, "z", to.z));
    }

    Vector3 Position
    {
        get => local ? transform.localPosition : transform.position;
        set { if (local) transform.localPosition = value; else transform.position = value; }
    }

    /// <summary>Start and end of a move, scale or shake are taken when it begins, after the delay.</summary>
    void Begin()
    {
        begun = true;
        switch (kind)
        {
            case Kind.Move: start = Position; end = TargetOf(start, "position"); break;
            case Kind.Scale: start = transform.localScale; end = TargetOf(start, "scale"); break;
            case Kind.Shake: start = Position; end = new Vector3(Get(args, "x", 0f), Get(args, "y", 0f), Get(args, "z", 0f)); break;
        }
    }

    void Update()
    {
        if (paused) return;
        float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
            delay = 0;
        }
        if (!begun) Begin();
        elapsed += dt;
        float t = duration > 0 ? Mathf.Min(elapsed / duration, 1) : 1;
        Apply(t);
        if (t < 1 || !this) return;    // running, or stopped by the OnUpdate receiver
        if (loop == LoopType.none)
        {
            Remove();
            if (onComplete != null) (completeTarget ?? gameObject).SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
            return;
        }
        elapsed = duration > 0 ? elapsed % duration : 0;
        if (loop == LoopType.pingPong) (start, end) = (end, start);
    }

    void Apply(float t)
    {
        Vector3 value = Vector3.LerpUnclamped(start, end, Ease(ease, t));
        switch (kind)
        {
            case Kind.Value:
                if (onUpdate != null) (updateTarget ?? gameObject).SendMessage(onUpdate, value.x, SendMessageOptions.DontRequireReceiver);
                break;
            case Kind.Move: Position = value; break;
            case Kind.Scale: transform.localScale = value; break;
            case Kind.Shake:
                Vector3 amount = end * (1 - t);
                Position = t < 1 ? start + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) : start;
                break;
        }
    }

    /// <summary>
    /// Takes the component off its object at once, as the engine's end-of-frame destroy would:
    /// GetComponent stops finding it and it never updates again. Destroy(this) would wait for the
    /// end of the frame, and a chained tween's OnComplete or a Stop check must not see it before.
    /// </summary>
    void Remove()
    {
        gameObject.components.Remove(this);
        destroyed = true;
    }

    /// <summary>Maps the linear progress t (0 to 1) to the eased progress.</summary>
    static float Ease(EaseType type, float t)
    {
        const double Pi = System.Math.PI;
        switch (type)
        {
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4 * t * t * t : 1 - (float)System.Math.Pow(2 - 2 * t, 3) / 2;
            case EaseType.easeOutElastic:
                return t <= 0 ? 0 : t >= 1 ? 1 : (float)(System.Math.Pow(2, -10 * t) * System.Math.Sin((10 * t - 0.75) * 2 * Pi / 3) + 1);
            case EaseType.easeOutExpo:
                return t >= 1 ? 1 : 1 - (float)System.Math.Pow(2, -10 * t);
            case EaseType.easeInQuint:
                return t * t * t * t * t;
            case EaseType.easeOutSine:
                return (float)System.Math.Sin(t * Pi / 2);
            default:
                return t;
        }
    }
}
