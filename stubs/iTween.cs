// Replacement of the iTween library's Hash, ValueTo, MoveTo, MoveFrom and EaseType (iTween can't
// be had here). A tween is a component on its target object and runs on game time: after "delay",
// over "time" seconds with "easetype" (the enum or its name). ValueTo hands each value, a boxed
// float, to the "onupdate" delegate; a move sets "position", or the single axes "x", "y", "z", in
// local space with "islocal"; "oncomplete" runs at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, linear }

    Hashtable args;
    float elapsed, time, delay, from, to;
    EaseType ease;
    bool move, local, begun;
    Vector3 start, end;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, false);
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    /// <summary>Puts the object at the given values now and moves it back to where it stood.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, true);
        tween.end = tween.Position;
        tween.start = tween.Destination(tween.end);
        tween.Position = tween.start;
        tween.begun = true;
    }

    static iTween Launch(GameObject target, Hashtable args, bool move)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.move = move;
        tween.local = args["islocal"] is bool && (bool)args["islocal"];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        object ease = args["easetype"];
        tween.ease = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease) : ease is EaseType ? (EaseType)ease : EaseType.easeOutQuad;
        return tween;
    }

    Vector3 Position
    {
        get { return local ? transform.localPosition : transform.position; }
        set { if (local) transform.localPosition = value; else transform.position = value; }
    }

    Vector3 Destination(Vector3 current)
    {
        Vector3 p = args["position"] is Vector3 ? (Vector3)args["position"] : current;
        if (args.ContainsKey("x")) p.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) p.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) p.z = Convert.ToSingle(args["z"]);
        return p;
    }

    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2 - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            default: return t;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (move && !begun)
        {
            start = Position;
            end = Destination(start);
            begun = true;
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        float e = Eased(t);
        if (move) Position = start + (end - start) * e;
        else Call("onupdate", from + (to - from) * e);
        if (t < 1f) return;
        Destroy(this);
        Call("oncomplete", null);
    }

    void Call(string key, object value)
    {
        Action<object> action = args[key] as Action<object>;
        if (action != null) action(value);
    }
}
