// Stand-in for the iTween library: a component on the moved object while its tween runs, advanced by
// the stand-in's clock, removed when it ends; then it sends oncomplete. Written from the scripts' calls.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    bool color;
    float duration, elapsed;
    Vector3 from, to;
    Color colorFrom, colorTo;
    Graphic graphic;
    string oncomplete;
    GameObject oncompleteTarget;

    static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry e in args) if (string.Equals((string)e.Key, key, System.StringComparison.OrdinalIgnoreCase)) return e.Value;
        return null;
    }
    /// <summary>A new tween of the same kind on an object replaces the one that runs there.</summary>
    static iTween Begin(GameObject target, bool color, float time)
    {
        foreach (var t in target.GetComponents<iTween>())
            if (t.color == color) World.DestroyNow(t);
        var tween = target.AddComponent<iTween>();
        tween.color = color;
        tween.duration = time;
        return tween;
    }
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var position = Get(args, "position");
        var tween = Begin(target, false, System.Convert.ToSingle(Get(args, "time") ?? 1f));
        tween.from = target.transform.position;
        tween.to = position is Transform t ? t.position : (Vector3)position;
        tween.oncomplete = (string)Get(args, "oncomplete");
        tween.oncompleteTarget = (GameObject)Get(args, "oncompletetarget") ?? target;
    }
    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, new Hashtable { { "position", position }, { "time", time } });
    public static void MoveBy(GameObject target, Vector3 amount, float time) => MoveTo(target, target.transform.position + amount, time);
    public static void ColorTo(GameObject target, Color color, float time)
    {
        var graphic = (Graphic)target.GetComponent<Image>() ?? target.GetComponent<Text>();
        if (graphic == null) return;
        var tween = Begin(target, true, time);
        tween.graphic = graphic;
        tween.colorFrom = graphic.color;
        tween.colorTo = color;
    }
    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) World.DestroyNow(t);
    }

    /// <summary>A tween ends with its object's deactivation.</summary>
    void OnDisable() => World.DestroyNow(this);

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (color) graphic.color = Color.Lerp(colorFrom, colorTo, k);
        else transform.position = Vector3.Lerp(from, to, k);
        if (k < 1) return;
        World.DestroyNow(this);
        if (oncomplete != null && oncompleteTarget) oncompleteTarget.SendMessage(oncomplete);
    }
}
