// Stand-in for the iTween plug-in (not its code): MoveTo, ScaleTo and RotateTo with the keys the
// game passes. The value goes from where it is to the target over "time" seconds of the engine's
// clock and ends exactly on it; a new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    bool local;
    Vector3 from, to;
    float startTime, duration;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is bool b && b;
        Vector3 now = local ? target.transform.localPosition : target.transform.position;
        Vector3 to = args["position"] is Vector3 p ? p : new Vector3(Convert.ToSingle(args["x"]), now.y, now.z);
        Launch(target, "move", local, now, to, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Launch(target, "scale", true, target.transform.localScale, (Vector3)args["scale"], args);

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localRotation.eulerAngles, to = (Vector3)args["rotation"];
        // Each angle turns the short way round.
        Vector3 turn = new Vector3(Shortest(to.x - now.x), Shortest(to.y - now.y), Shortest(to.z - now.z));
        Launch(target, "rotate", true, now, now + turn, args);
    }

    static float Shortest(float degrees) => ((degrees % 360 + 540) % 360) - 180;

    static void Launch(GameObject target, string kind, bool local, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (Component c in target.components.ToArray())
            if (c is iTween running && running.kind == kind) Engine.DestroyNow(running);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.local = local;
        tween.from = from;
        tween.to = to;
        tween.startTime = Time.time;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    void Update()
    {
        float t = Engine.Progress(startTime, duration);
        Vector3 value = Vector3.Lerp(from, to, t);
        if (kind == "scale") transform.localScale = value;
        else if (kind == "rotate") transform.localRotation = Quaternion.Euler(value.x, value.y, value.z);
        else if (local) transform.localPosition = value;
        else transform.position = value;
        if (t >= 1) Destroy(this);
    }
}
