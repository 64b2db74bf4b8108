// Stand-in for the LeanTween package: move/scale/alpha/size tweens, advanced every frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeOutBack
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween _runner;

    private readonly List<LTDescr> _tweens = new List<LTDescr>();

    public static LTDescr move(GameObject pTarget, Vector3 pTo, float pTime)
    {
        Transform t = pTarget.transform;
        return Add(pTarget, () => t.position, v => t.position = v, pTo, pTime);
    }

    public static LTDescr scale(GameObject pTarget, Vector3 pTo, float pTime)
    {
        Transform t = pTarget.transform;
        return Add(pTarget, () => t.localScale, v => t.localScale = v, pTo, pTime);
    }

    // Alpha of the Graphic (Image, Text) on that object.
    public static LTDescr alpha(RectTransform pTarget, float pTo, float pTime)
    {
        Graphic graphic = pTarget.GetComponent<Graphic>();
        return Add(pTarget.gameObject, () => new Vector3(graphic.color.a, 0, 0), v =>
        {
            Color c = graphic.color;
            c.a = v.x;
            graphic.color = c;
        }, new Vector3(pTo, 0, 0), pTime);
    }

    public static LTDescr alphaCanvas(CanvasGroup pTarget, float pTo, float pTime)
    {
        return Add(pTarget.gameObject, () => new Vector3(pTarget.alpha, 0, 0), v => pTarget.alpha = v.x, new Vector3(pTo, 0, 0), pTime);
    }

    public static LTDescr size(RectTransform pTarget, Vector2 pTo, float pTime)
    {
        return Add(pTarget.gameObject, () => new Vector3(pTarget.sizeDelta.x, pTarget.sizeDelta.y, 0),
            v => pTarget.sizeDelta = new Vector2(v.x, v.y), new Vector3(pTo.x, pTo.y, 0), pTime);
    }

    // Stops the object's tweens where they are, without their completion.
    public static void cancel(GameObject pTarget)
    {
        if (_runner == null)
        {
            return;
        }
        foreach (LTDescr tween in _runner._tweens)
        {
            if (tween.Target == pTarget)
            {
                tween.Done = true;
            }
        }
        _runner._tweens.RemoveAll(t => t.Done);
    }

    private static LTDescr Add(GameObject pTarget, Func<Vector3> pGet, Action<Vector3> pSet, Vector3 pTo, float pTime)
    {
        if (_runner == null)
        {
            _runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        var tween = new LTDescr(pTarget, pGet, pSet, pTo, pTime);
        _runner._tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        // Completion handlers may start or cancel tweens: work on a copy.
        foreach (LTDescr tween in _tweens.ToArray())
        {
            if (!tween.Done)
            {
                tween.Advance();
            }
        }
        _tweens.RemoveAll(t => t.Done);
    }
}

public class LTDescr
{
    internal GameObject Target;
    internal bool Done;

    private readonly Func<Vector3> _get;
    private readonly Action<Vector3> _set;
    private readonly Vector3 _to;
    private readonly float _time;
    private Vector3 _from;
    private bool _started;
    private float _passed;
    private float _delay;
    private LeanTweenType _ease = LeanTweenType.linear;
    private bool _ignoreTimeScale;
    private Action _onComplete;
    private int _pingPongLoops;

    internal LTDescr(GameObject pTarget, Func<Vector3> pGet, Action<Vector3> pSet, Vector3 pTo, float pTime)
    {
        Target = pTarget;
        _get = pGet;
        _set = pSet;
        _to = pTo;
        _time = pTime;
    }

    public LTDescr setEase(LeanTweenType pEase)
    {
        _ease = pEase;
        return this;
    }

    public LTDescr setDelay(float pDelay)
    {
        _delay = pDelay;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool pIgnore)
    {
        _ignoreTimeScale = pIgnore;
        return this;
    }

    public LTDescr setOnComplete(Action pOnComplete)
    {
        _onComplete = pOnComplete;
        return this;
    }

    // There and back pLoops times, then complete.
    public LTDescr setLoopPingPong(int pLoops)
    {
        _pingPongLoops = pLoops;
        return this;
    }

    internal void Advance()
    {
        if (Target == null)
        {
            Done = true;
            return;
        }

        // The Time class here always sets unscaledDeltaTime equal to deltaTime, so
        // setIgnoreTimeScale changes nothing, unlike in the package, where it skips time scaling.
        _passed += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_passed < _delay)
        {
            return;
        }
        if (!_started)
        {
            _from = _get();
            _started = true;
        }

        float elapsed = _passed - _delay;
        float total = _pingPongLoops > 0 ? _time * 2 * _pingPongLoops : _time;
        if (elapsed >= total)
        {
            _set(_pingPongLoops > 0 ? _from : _to);
            Done = true;
            _onComplete?.Invoke();
            return;
        }

        float t = elapsed / _time;
        if (_pingPongLoops > 0)
        {
            t %= 2;
            t = t > 1 ? 2 - t : t;
        }
        _set(Vector3.LerpUnclamped(_from, _to, Ease(_ease, t)));
    }

    private static float Ease(LeanTweenType pEase, float t)
    {
        switch (pEase)
        {
            case LeanTweenType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeOutBack:
                const float overshoot = 1.70158f;
                float u = t - 1;
                return u * u * ((overshoot + 1) * u + overshoot) + 1;
            default:
                return t;
        }
    }
}
