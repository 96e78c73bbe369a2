// Stand-in for iTween, with the two calls that src/ makes. A tween is a component on its object, as in iTween:
// MoveBy moves the object by the amount, in the object's own space, evenly over the time; Stop ends its tweens.
using System;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, by;
    float time, elapsed;

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.by = target.transform.rotation * amount;
        tween.time = time;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToArray())
            tween.End();
    }

    void Update()
    {
        elapsed = Math.Min(elapsed + Time.deltaTime, time);
        transform.position = from + by * (elapsed / time);
        if (elapsed >= time)
            End();
    }

    void End()
    {
        enabled = false;
        gameObject.components.Remove(this);
    }
}
