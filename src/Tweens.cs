using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Waits; used for its EndEvent and Next.
/// </summary>
public class TweenDelay : Tween
{
    public TweenDelay(float duration) : base(duration, null) { }
    protected override void Begin() { }
    protected override void Apply(float t) { }
}

/// <summary>
/// Moves to a world position.
/// </summary>
public class TweenMove : Tween
{
    private readonly Vector3 to;
    private Vector3 from;

    public TweenMove(Vector3 to, float duration, Func<float, float> ease = null) : base(duration, ease) { this.to = to; }
    public TweenMove(float x, float y, float z, float duration, Func<float, float> ease = null) : this(new Vector3(x, y, z), duration, ease) { }

    protected override void Begin() { from = target.transform.position; }
    protected override void Apply(float t) { target.transform.position = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>
/// Moves to a local position.
/// </summary>
public class TweenMoveLocal : Tween
{
    private readonly Vector3 to;
    private Vector3 from;

    public TweenMoveLocal(float x, float y, float z, float duration, Func<float, float> ease = null) : base(duration, ease) { to = new Vector3(x, y, z); }

    protected override void Begin() { from = target.transform.localPosition; }
    protected override void Apply(float t) { target.transform.localPosition = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>
/// Moves to a position in the parent: the anchored position of a UI element, the local position
/// otherwise.
/// </summary>
public class TweenMoveTo : Tween
{
    private readonly Vector3 to;
    private Vector3 from;

    public TweenMoveTo(Vector3 to, float duration, Func<float, float> ease = null) : base(duration, ease) { this.to = to; }
    public TweenMoveTo(float x, float y, float z, float duration, Func<float, float> ease = null) : this(new Vector3(x, y, z), duration, ease) { }

    protected override void Begin()
    {
        var rect = target.transform as RectTransform;
        from = rect != null ? (Vector3)rect.anchoredPosition : target.transform.localPosition;
    }

    protected override void Apply(float t)
    {
        Vector3 position = Vector3.LerpUnclamped(from, to, t);
        var rect = target.transform as RectTransform;
        if (rect != null)
            rect.anchoredPosition = position;
        else
            target.transform.localPosition = position;
    }
}

/// <summary>
/// Scales to a local scale.
/// </summary>
public class TweenScale : Tween
{
    private readonly Vector3 to;
    private Vector3 from;

    public TweenScale(Vector3 to, float duration, Func<float, float> ease = null) : base(duration, ease) { this.to = to; }

    protected override void Begin() { from = target.transform.localScale; }
    protected override void Apply(float t) { target.transform.localScale = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>
/// Turns by the given angles (degrees, around the local axes).
/// </summary>
public class TweenRotate : Tween
{
    private readonly Vector3 by;
    private Vector3 from;

    public TweenRotate(float x, float y, float z, float duration, Func<float, float> ease = null) : base(duration, ease) { by = new Vector3(x, y, z); }

    protected override void Begin() { from = target.transform.localEulerAngles; }
    protected override void Apply(float t) { target.transform.localEulerAngles = from + by * t; }
}

/// <summary>
/// Fades the colour of every Graphic on the object and its children to a colour.
/// </summary>
public class TweenColor : Tween
{
    private readonly Color to;
    private Graphic[] graphics;
    private Color[] from;

    public TweenColor(Color to, float duration, Func<float, float> ease = null) : base(duration, ease) { this.to = to; }

    protected override void Begin()
    {
        graphics = target.GetComponentsInChildren<Graphic>(true);
        from = Array.ConvertAll(graphics, g => g.color);
    }

    protected override void Apply(float t)
    {
        for (int i = 0; i < graphics.Length; i++)
            graphics[i].color = Color.LerpUnclamped(from[i], to, t);
    }
}

/// <summary>
/// Fades the alpha of every Graphic on the object and its children to a value.
/// </summary>
public class TweenAlpha : Tween
{
    private readonly float to;
    private Graphic[] graphics;
    private float[] from;

    public TweenAlpha(float to, float duration, Func<float, float> ease = null) : base(duration, ease) { this.to = to; }

    protected override void Begin()
    {
        graphics = target.GetComponentsInChildren<Graphic>(true);
        from = Array.ConvertAll(graphics, g => g.color.a);
    }

    protected override void Apply(float t)
    {
        for (int i = 0; i < graphics.Length; i++)
        {
            Color color = graphics[i].color;
            color.a = Mathf.LerpUnclamped(from[i], to, t);
            graphics[i].color = color;
        }
    }
}

/// <summary>
/// Moves to a world position along a quadratic curve bent towards control.
/// </summary>
public class TweenBezier : Tween
{
    private readonly Vector3 to;
    private readonly Vector3 control;
    private Vector3 from;

    public TweenBezier(Vector3 to, Vector3 control, float duration, Func<float, float> ease = null) : base(duration, ease)
    {
        this.to = to;
        this.control = control;
    }

    protected override void Begin() { from = target.transform.position; }

    protected override void Apply(float t)
    {
        float u = 1f - t;
        target.transform.position = from * (u * u) + control * (2f * u * t) + to * (t * t);
    }
}

/// <summary>
/// Counts a number from one value to another and writes it, formatted, into a text of the object.
/// Without a format the number is written as Util.ToNumber writes it.
/// </summary>
public abstract class TweenNumber : Tween
{
    private readonly long from;
    private readonly long to;
    private readonly Func<long, string> format;

    protected TweenNumber(long from, long to, float duration, Func<long, string> format, Func<float, float> ease) : base(duration, ease)
    {
        this.from = from;
        this.to = to;
        this.format = format ?? (n => Util.ToNumber(n));
    }

    protected override void Begin() { }

    protected override void Apply(float t)
    {
        long value = t >= 1f ? to : from + (long)Math.Round((to - from) * (double)t);
        SetText(format(value));
    }

    protected abstract void SetText(string text);
}

public class TweenText : TweenNumber
{
    public TweenText(long from, long to, float duration, Func<long, string> format = null, Func<float, float> ease = null) : base(from, to, duration, format, ease) { }
    protected override void SetText(string text) { target.GetComponent<Text>().text = text; }
}

public class TweenTextMeshPro : TweenNumber
{
    public TweenTextMeshPro(long from, long to, float duration, Func<long, string> format = null, Func<float, float> ease = null) : base(from, to, duration, format, ease) { }
    protected override void SetText(string text) { target.GetComponent<TextMeshPro>().text = text; }
}

public class TweenTextMeshProUGUI : TweenNumber
{
    public TweenTextMeshProUGUI(long from, long to, float duration, Func<long, string> format = null, Func<float, float> ease = null) : base(from, to, duration, format, ease) { }
    protected override void SetText(string text) { target.GetComponent<TextMeshProUGUI>().text = text; }
}
