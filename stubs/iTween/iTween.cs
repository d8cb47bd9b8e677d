// Stand-in for iTween (global namespace): only Hash and ValueTo, driven by the Unity stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    static readonly List<iTween> running = new List<iTween>();
    static iTween() { Engine.FrameUpdate += Tick; }

    readonly GameObject target;
    readonly string onUpdate;
    readonly object from, to;
    readonly bool ints;
    readonly float time;
    float delay, elapsed;

    iTween(GameObject target, Hashtable args)
    {
        this.target = target;
        from = args["from"] ?? 0f; to = args["to"] ?? 0f;
        ints = from is int && to is int;
        onUpdate = args["onupdate"] as string;
        time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    /// Pairs of name, value into a table.
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// After "delay", over "time", sends "onupdate" to target every frame with the value between "from" and "to"
    /// (an int when both are ints, else a float), ending on exactly "to".
    public static void ValueTo(GameObject target, Hashtable args) => running.Add(new iTween(target, args));

    static void Tick()
    {
        float dt = Time.deltaTime;
        foreach (var t in running.ToArray())
            if (!t.Step(dt)) running.Remove(t);
    }

    bool Step(float dt)
    {
        if (target == null) return false;
        if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
        elapsed += dt;
        bool done = time <= 0 || elapsed >= time;
        object value;
        if (done) value = ints ? (object)(int)to : Convert.ToSingle(to);
        else
        {
            float a = Convert.ToSingle(from), b = Convert.ToSingle(to), v = a + (b - a) * (elapsed / time);
            value = ints ? (object)(int)Math.Round(v) : v;
        }
        if (onUpdate != null) target.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
        return !done;
    }
}
