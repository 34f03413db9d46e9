// Stands in for the LeanTween library: tweens run over the frames of the player loop (Player.cs);
// after its delay and time a tween sets its end value, then calls its setOnComplete action.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed, linear, easeInOutBack, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal float time, delay, elapsed;
    internal int loops = 1;
    internal bool endless, pingPong, reversed, done;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEaseInOutBack()
    {
        // Sets no easing in this stub, so the ratio stays linear, unlike LeanTween, which follows
        // an ease-in-out-back curve that overshoots at both ends.
        return this;
    }

    public LTDescr setLoopType(LeanTweenType type)
    {
        pingPong = type == LeanTweenType.pingPong;
        return this;
    }

    /// <summary>A count of 0 or less loops until cancelled.</summary>
    public LTDescr setLoopCount(int count)
    {
        endless = count <= 0;
        loops = count;
        return this;
    }

    public LTDescr setLoopClamp(int count)
    {
        pingPong = false;
        return setLoopCount(count);
    }

    public LTDescr setLoopPingPong()
    {
        return setLoopPingPong(-1);
    }

    /// <summary>Each loop goes there and back; a count of 0 or less loops until cancelled.</summary>
    public LTDescr setLoopPingPong(int count)
    {
        pingPong = true;
        return setLoopCount(count <= 0 || count > int.MaxValue / 2 ? count : count * 2);
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>One frame of the tween; true when it has ended.</summary>
    internal bool Advance(float dt)
    {
        if (hasTarget && !target) return true;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return false;
            dt = -delay;
        }
        if (apply == null) apply = begin();
        elapsed += dt;
        float ratio = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        apply(reversed ? 1 - ratio : ratio);
        if (ratio < 1) return false;
        if (endless || --loops > 0)
        {
            elapsed = 0;
            if (pingPong) reversed = !reversed;
            return false;
        }
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        LTDescr d = new LTDescr { target = target, hasTarget = !ReferenceEquals(target, null), time = time, begin = begin };
        tweens.Add(d);
        return d;
    }

    static List<Graphic> Graphics(GameObject go)
    {
        List<Graphic> list = new List<Graphic>();
        foreach (Graphic g in go.transform.GetComponentsInChildren<Graphic>()) list.Add(g);
        return list;
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            List<Graphic> graphics = Graphics(gameObject);
            float from = graphics.Count > 0 ? graphics[0].color.a : 1;
            return r =>
            {
                foreach (Graphic g in graphics)
                {
                    Color c = g.color;
                    c.a = from + (to - from) * r;
                    g.color = c;
                }
            };
        });
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return alpha(rectTrans.gameObject, to, time);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        GameObject go = rectTrans.gameObject;
        return Add(go, time, () =>
        {
            Graphic g = go.GetComponent<Graphic>();
            Color from = g != null ? g.color : to;
            return r => { if (g != null) g.color = Color.Lerp(from, to, r); };
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            Vector3 from = t.localPosition;
            return r => t.localPosition = Vector3.Lerp(from, to, r);
        });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            float from = t.localPosition.x;
            return r => { Vector3 p = t.localPosition; p.x = from + (to - from) * r; t.localPosition = p; };
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            float from = t.localPosition.y;
            return r => { Vector3 p = t.localPosition; p.y = from + (to - from) * r; t.localPosition = p; };
        });
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        // In this stub this moves localPosition.y, unlike LeanTween, which tweens the
        // RectTransform's anchored position.
        return moveLocalY(rectTrans.gameObject, to, time);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            Vector3 from = t.eulerAngles;
            return r => t.eulerAngles = from + axis * (add * r);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            Vector3 from = t.localScale;
            return r => t.localScale = Vector3.Lerp(from, to, r);
        });
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(null, time, () => r => { if (d.onUpdate != null) d.onUpdate(from + (to - from) * r); });
        return d;
    }

    /// <summary>Drops the object's tweens without completing them.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.hasTarget && ReferenceEquals(d.target, gameObject));
    }

    public static void cancel(RectTransform rectTrans)
    {
        cancel(rectTrans.gameObject);
    }

    public static bool isTweening(GameObject gameObject = null)
    {
        foreach (LTDescr d in tweens)
            if (ReferenceEquals(gameObject, null) || ReferenceEquals(d.target, gameObject)) return true;
        return false;
    }

    /// <summary>The player loop's tween step: advances every tween by one frame.</summary>
    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done || !tweens.Contains(d)) continue;
            bool ended;
            try
            {
                ended = d.Advance(Time.deltaTime);
            }
            catch (Exception e)
            {
                // In this stub an exception from a tween's step is caught, logged and ends that
                // tween, while the other tweens go on; LeanTween catches no such exception, so it
                // leaves LeanTween's update.
                Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (LeanTween)");
                ended = true;
            }
            if (!ended) continue;
            d.done = true;
            tweens.Remove(d);
            if (d.onComplete != null && (!d.hasTarget || d.target))
            {
                try
                {
                    d.onComplete();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (LeanTween onComplete)");
                }
            }
        }
    }
}
