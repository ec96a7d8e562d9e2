// Stand-in for the iTween tweening library: the calls, keys, easings and loop types the game
// uses. Each tween is a component on its target, run over time on the engine's clock, calling
// onupdate and oncomplete on their targets by name.
using System;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine, easeOutSine, easeInOutBounce, easeOutElastic, easeInOutBack, easeOutBack }
    public enum LoopType { none, loop, pingPong }

    string method;
    Hashtable args;
    float elapsed, delay, duration;
    bool begun, reverse, stopped;
    EaseType ease;
    LoopType loop;
    Vector3 from, to, shakeBase;
    Vector3[] path;
    float fromValue, toValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd count of arguments silently drops the last one here, while iTween.Hash logs an
        // error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "RotateAdd", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "ShakeRotation", args); }

    /// <summary>Ends every tween on the target where it stands, without calling oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Finish();
    }

    static void Launch(GameObject target, string method, Hashtable args)
    {
        // A new tween of the same kind on the same object takes over from the old one.
        foreach (iTween old in target.GetComponents<iTween>().Where(t => t.method == method)) old.Finish();
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
        tween.delay = Number(args, "delay", 0);
        tween.duration = Number(args, "time", 1);
        // With no easetype the tween runs linearly here, while iTween defaults to easeOutExpo. A
        // string easetype or looptype, which iTween accepts, fails this cast.
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Finish()
    {
        stopped = true;
        Destroy(this);
    }

    bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Target(Vector3 current, string vectorKey)
    {
        if (vectorKey != null && args.ContainsKey(vectorKey)) return (Vector3)args[vectorKey];
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    Vector3 Current
    {
        get
        {
            switch (method)
            {
                case "ScaleTo": return transform.localScale;
                case "MoveTo": return Local ? transform.localPosition : transform.position;
                case "RotateTo": return Local ? transform.localEulerAngles : transform.eulerAngles;
                default: return transform.localEulerAngles;
            }
        }
    }

    void Begin()
    {
        begun = true;
        from = Current;
        if (method == "ScaleTo") to = Target(from, "scale");
        else if (method == "MoveTo" && args.ContainsKey("path")) path = new[] { from }.Concat((Vector3[])args["path"]).ToArray();
        else if (method == "MoveTo") to = Target(from, null);
        else if (method == "RotateTo") to = Target(from, "rotation");
        else if (method == "RotateAdd") to = from + (args.ContainsKey("amount") ? (Vector3)args["amount"] : new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0)));
        else if (method == "ShakeRotation") shakeBase = from;
        else if (method == "ValueTo") { fromValue = Number(args, "from", 0); toValue = Number(args, "to", 0); }
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (!begun)
        {
            if (elapsed < delay) return;
            elapsed -= delay;
            Begin();
        }
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        Apply(Ease(ease, reverse ? 1 - t : t));
        if (t < 1) return;
        if (loop == LoopType.loop) { elapsed = 0; return; }
        if (loop == LoopType.pingPong) { elapsed = 0; reverse = !reverse; return; }
        Finish();
        if (args.ContainsKey("oncomplete"))
        {
            GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            receiver.SendMessage((string)args["oncomplete"]);
        }
    }

    void Apply(float e)
    {
        switch (method)
        {
            case "ScaleTo": transform.localScale = Unclamped(from, to, e); break;
            case "MoveTo":
                Vector3 p = path != null ? AlongPath(e) : Unclamped(from, to, e);
                if (Local) transform.localPosition = p; else transform.position = p;
                break;
            case "RotateTo":
                // Euler angles are blended straight from start to end here, so a turn from 350 to
                // 10 degrees sweeps 340 degrees backward. iTween's RotateTo takes the shorter way
                // round.
                if (Local) transform.localEulerAngles = Unclamped(from, to, e); else transform.eulerAngles = Unclamped(from, to, e);
                break;
            case "RotateAdd": transform.localEulerAngles = Unclamped(from, to, e); break;
            case "ShakeRotation":
                Vector3 a = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
                float left = 1 - e;
                transform.localEulerAngles = e >= 1 ? shakeBase : shakeBase + new Vector3(a.x * Random.Range(-1f, 1f), a.y * Random.Range(-1f, 1f), a.z * Random.Range(-1f, 1f)) * left;
                break;
            case "ValueTo":
                // Only numbers are tweened here. iTween's ValueTo also tweens Vector3, Color and
                // other types, which Convert.ToSingle in Begin cannot take.
                float v = fromValue + (toValue - fromValue) * e;
                if (args.ContainsKey("onupdate"))
                {
                    GameObject receiver = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
                    receiver.SendMessage((string)args["onupdate"], v);
                }
                break;
        }
    }

    static Vector3 Unclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

    /// <summary>The point at fraction e of the path's whole length.</summary>
    Vector3 AlongPath(float e)
    {
        // Nodes are joined by straight segments walked at even speed here, while iTween moves
        // along a smooth curve through the nodes.
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float want = Mathf.Clamp01(e) * total;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = Vector3.Distance(path[i - 1], path[i]);
            if (want <= seg && seg > 0) return Unclamped(path[i - 1], path[i], want / seg);
            want -= seg;
        }
        return path[path.Length - 1];
    }

    static float Ease(EaseType type, float t)
    {
        const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1;
        switch (type)
        {
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1 - BounceOut(1 - 2 * t)) / 2 : (1 + BounceOut(2 * t - 1)) / 2;
            case EaseType.easeOutElastic:
                return t <= 0 ? 0 : t >= 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
            case EaseType.easeInOutBack:
                return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2
                                : (Mathf.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
            case EaseType.easeOutBack: return 1 + c3 * Mathf.Pow(t - 1, 3) + c1 * Mathf.Pow(t - 1, 2);
            default: return t;
        }
    }

    static float BounceOut(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1 / d) return n * t * t;
        if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}

/// <summary>Stand-in for iTween's path component: a named list of nodes placed in a scene.</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        // Names must match exactly here, while iTweenPath stores and looks up names in lower case
        // and so ignores case.
        foreach (iTweenPath p in FindObjectsOfType(typeof(iTweenPath)).Cast<iTweenPath>())
            if (p.pathName == requestedName) return p.nodes.ToArray();
        Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
        return null;
    }
}
