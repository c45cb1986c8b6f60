// Stand-in for NGUI's TweenColor: moves the UIWidget color on its object to a target color over a duration.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
    public Color from;
    public Color to;
    public float duration;

    float mElapsed;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = NGUITools.AddMissingComponent<TweenColor>(go);
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.color : color;
        tween.to = color;
        tween.duration = duration;
        tween.mElapsed = 0f;
        tween.enabled = true;
        if (duration <= 0f) tween.Apply(1f);
        return tween;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        Apply(duration > 0f ? mElapsed / duration : 1f);
    }

    // Ends exactly on the target color and then stops.
    void Apply(float t)
    {
        if (t >= 1f) enabled = false;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null) return;
        widget.color = t >= 1f ? to : Color.Lerp(from, to, t);
    }
}
