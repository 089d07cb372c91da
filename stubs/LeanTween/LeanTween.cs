// Stand-in for the LeanTween library: move, moveY and scale run over time (scaled, or real time after
// setIgnoreTimeScale(true)); every ease is taken as linear.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInExpo,
    easeInOutExpo,
    easeInOutBounce,
    easeInOutElastic,
    easeShake,
}

public class LTDescr
{
    internal enum KIND { Move, MoveY, Scale }

    internal GameObject target;
    internal KIND eKind;
    internal Vector3 vFrom;
    internal Vector3 vTo;
    internal float fDuration;
    internal float fPassed;
    internal bool bIgnoreTimeScale;

    /// <summary>
    /// The ease type is dropped here, so each tween's progress is the straight ratio of time passed
    /// to duration, where LeanTween would reshape that ratio by the chosen curve.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        bIgnoreTimeScale = useUnScaledTime;
        return this;
    }

    // Returns false once the tween has reached its end or its object is gone.
    internal bool Advance()
    {
        if (!target) return false;
        fPassed += bIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        Vector3 vNow = Vector3.Lerp(vFrom, vTo, fDuration <= 0f ? 1f : fPassed / fDuration);
        if (eKind == KIND.Scale)
        {
            target.transform.localScale = vNow;
        }
        else if (eKind == KIND.MoveY)
        {
            Vector3 vPos = target.transform.position;
            vPos.y = vNow.y;
            target.transform.position = vPos;
        }
        else
        {
            target.transform.position = vNow;
        }
        return fPassed < fDuration;
    }
}

public static class LeanTween
{
    static List<LTDescr> listTweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, LTDescr.KIND eKind, Vector3 vFrom, Vector3 vTo, float time)
    {
        LTDescr tween = new LTDescr();
        tween.target = go;
        tween.eKind = eKind;
        tween.vFrom = vFrom;
        tween.vTo = vTo;
        tween.fDuration = time;
        listTweens.Add(tween);
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.KIND.Move, gameObject.transform.position, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, LTDescr.KIND.MoveY, gameObject.transform.position, new Vector3(0f, to, 0f), time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.KIND.Scale, gameObject.transform.localScale, to, time);
    }

    internal static void Advance()
    {
        foreach (LTDescr tween in listTweens.ToArray())
        {
            if (!tween.Advance()) listTweens.Remove(tween);
        }
    }

    internal static void Reset()
    {
        listTweens.Clear();
    }
}
