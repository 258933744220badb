// Stand-in for NGUI: the tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor). They run on the engine's clock while enabled and call onFinished at the end.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over duration seconds, after delay, and applies it eased by method.
/// Once stops and disables the tween at the end and runs onFinished; PingPong goes back and forth.
/// </summary>
public class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        BounceIn,
    }

    public enum Style
    {
        Once,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor = 0f;
    Direction direction = Direction.Forward;
    bool waiting = true;
    float delayLeft = 0f;

    protected void Update()
    {
        float delta = Time.deltaTime;
        if (waiting)
        {
            waiting = false;
            delayLeft = delay;
        }
        if (delayLeft > 0f)
        {
            delayLeft -= delta;
            if (delayLeft > 0f)
            {
                return;
            }
            delta = -delayLeft;
            delayLeft = 0f;
        }

        factor += (duration > 0f ? delta / duration : 1f) * (int)direction;
        if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = Mathf.Clamp01(2f - factor);
                direction = Direction.Reverse;
            }
            else if (factor < 0f)
            {
                factor = Mathf.Clamp01(-factor);
                direction = Direction.Forward;
            }
            Sample(factor);
        }
        else if (factor >= 1f)
        {
            factor = 1f;
            Sample(factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(factor);
        }
    }

    /// <summary>
    /// Plays forward from where the tween stands.
    /// </summary>
    public void Play()
    {
        PlayForward();
    }

    public void PlayForward()
    {
        direction = Direction.Forward;
        enabled = true;
    }

    /// <summary>
    /// Rewinds to the start and waits out the delay again; the start value is applied only by the
    /// next update.
    /// </summary>
    public void ResetToBeginning()
    {
        factor = 0f;
        direction = Direction.Forward;
        waiting = true;
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    /// <summary>
    /// Applies the factor, eased by method.
    /// </summary>
    public void Sample(float factor)
    {
        float value = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            value = 1f - Mathf.Cos(value * Mathf.PI * 0.5f);
        }
        else if (method == Method.BounceIn)
        {
            value = 1f - Bounce(1f - value);
        }
        OnUpdate(value);
    }

    /// <summary>
    /// Falls from 0 to 1 in the first half, then two smaller hops back to 1.
    /// </summary>
    static float Bounce(float f)
    {
        if (f < 0.5f)
        {
            float t = f / 0.5f;
            return t * t;
        }
        if (f < 0.8f)
        {
            float t = (f - 0.65f) / 0.15f;
            return 1f - 0.25f * (1f - t * t);
        }
        float u = (f - 0.9f) / 0.1f;
        return 1f - 0.0625f * (1f - u * u);
    }

    /// <summary>
    /// Shows the eased factor: 0 is from, 1 is to.
    /// </summary>
    protected virtual void OnUpdate(float value)
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localPosition = Vector3.Lerp(from, to, value);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float value)
    {
        transform.localScale = Vector3.Lerp(from, to, value);
    }
}

/// <summary>
/// Turns through the Euler angles from and to.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, value));
    }
}

/// <summary>
/// Fades the widget or panel on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float value)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(from, to, value);
        }
    }

    /// <summary>
    /// Fades the object from its present alpha to alpha over duration seconds; at once when the
    /// duration is 0.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        UIRect rect = go.GetComponent<UIRect>();
        tween.from = rect != null ? rect.alpha : alpha;
        tween.to = alpha;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.PlayForward();
        if (duration <= 0f)
        {
            tween.Sample(1f);
            tween.enabled = false;
        }
        return tween;
    }
}

/// <summary>
/// Colours the widget on its object, or else its renderer's material.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float value)
    {
        Color color = Color.Lerp(from, to, value);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = color;
            return;
        }
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null && renderer.material != null)
        {
            renderer.material.color = color;
        }
    }
}
