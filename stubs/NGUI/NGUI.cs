// Stand-in for the NGUI interface library: widgets keep their text, sprite, texture, colour and
// size (the host's "show" prints them); the grid, scroll view, tweens and spring panel do their
// small real work on the transforms.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    float m_Value = 1f;
    public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIPanel : MonoBehaviour
{
    public void Refresh() { }
}

public class UIScrollView : MonoBehaviour
{
    // the panel goes back to where the host built it
    Vector3 m_Start;
    bool m_Known;
    void Awake() { m_Start = transform.localPosition; m_Known = true; }
    public void ResetPosition() { if (m_Known) transform.localPosition = m_Start; }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;
    public bool repositionNow;
    public bool hideInactive = true;

    /// <summary>Lays the active children in a column, one cell apart, in name order.</summary>
    public void Reposition()
    {
        repositionNow = false;
        System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(0, -i * cellHeight, 0);
    }
    void LateUpdate() { if (repositionNow) Reposition(); }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The screen point of the last touch or click; the host sets it on each tap.</summary>
    public static Vector2 lastTouchPosition = Vector2.zero;
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public Method method = Method.Linear;
    public float duration = 1f;
    protected float m_Start;

    protected float Factor
    {
        get
        {
            float t = duration <= 0 ? 1f : Mathf.Clamp01((Time.time - m_Start) / duration);
            if (method == Method.EaseIn) return t * t;
            if (method == Method.EaseOut) return 1f - (1f - t) * (1f - t);
            if (method == Method.EaseInOut) return t * t * (3f - 2f * t);
            return t;
        }
    }
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tw = go.GetComponent<T>() ?? go.AddComponent<T>();
        tw.duration = duration;
        tw.m_Start = Time.time;
        tw.enabled = true;
        return tw;
    }
    protected abstract void Apply(float factor);
    void Update()
    {
        float f = Factor;
        Apply(f);
        if (Time.time - m_Start >= duration) enabled = false;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = Begin<TweenScale>(go, duration);
        tw.from = go.transform.localScale;
        tw.to = scale;
        if (duration <= 0f) { tw.Apply(1f); tw.enabled = false; }
        return tw;
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    /// <summary>Moves the panel towards the target, a bit each frame.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
    void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * strength);
        if ((transform.localPosition - target).magnitude < 1f) { transform.localPosition = target; enabled = false; }
    }
}
