// Stand-in for NGUI's tweens and NGUITools: TweenAlpha and TweenScale are components that run over
// real time from the current value to the target, then switch themselves off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>The tweener whose finish is being handled; none here calls back, so it stays empty.</summary>
    public static UITweener current;

    public float duration;
    public float delay;
    float fPassed;

    public void ResetToBeginning()
    {
        fPassed = 0f;
        Apply(0f);
    }

    protected void Restart(float duration, float delay)
    {
        this.duration = duration;
        this.delay = delay;
        fPassed = 0f;
        enabled = true;
        if (duration <= 0f && delay <= 0f) Finish();
    }

    void Update()
    {
        fPassed += Time.unscaledDeltaTime;
        if (fPassed < delay) return;
        if (fPassed - delay >= duration) Finish();
        else Apply((fPassed - delay) / duration);
    }

    void Finish()
    {
        Apply(1f);
        enabled = false;
    }

    protected abstract void Apply(float factor);

    protected static T Prepare<T>(GameObject go) where T : UITweener, new()
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    protected override void Apply(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect) rect.alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha tween = Prepare<TweenAlpha>(go);
        UIRect rect = go.GetComponent<UIRect>();
        tween.from = rect ? rect.alpha : 1f;
        tween.to = alpha;
        tween.Restart(duration, delay);
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Prepare<TweenScale>(go);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Restart(duration, 0f);
        return tween;
    }
}

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at the parent's position with unit scale.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>The topmost parent of go.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        Transform root = go.transform;
        while (root.parent != null) root = root.parent;
        return root.gameObject;
    }
}
