// Stand-in for the NGUI library (no registry serves it): a small working replacement with only the
// members that the game calls. A click reaches an object as NGUI's camera would send it: OnClick to
// every script on it, and an enabled UIButton runs its onClick list.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIFont : Object { }

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1);
    public UIFont bitmapFont;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;
    public bool pixelPerfect;
    /// <summary>
    /// NGUI resizes the widget to its sprite's pixel size; this stub only sets the pixelPerfect
    /// flag.
    /// </summary>
    public void MakePixelPerfect() { pixelPerfect = true; }
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIPanel : MonoBehaviour
{
    public int sortingOrder;
}

public class UIScrollView : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public Color defaultColor = new Color(1, 1, 1);
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>The button whose onClick runs.</summary>
    public static UIButton current;

    void OnClick()
    {
        if (!enabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
    public List<EventDelegate> onChange = new List<EventDelegate>();
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
}

/// <summary>A call kept by a widget: a method of a script by name (as the inspector wires it), or code.</summary>
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;
    internal Callback callback;

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public EventDelegate(Callback callback) { this.callback = callback; }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToList())
        {
            if (d.callback != null) { PlayerLoop.Call(d.callback.Target, d.callback.Method); continue; }
            if (d.target == null) continue;
            MethodInfo m = d.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == d.methodName && x.GetParameters().Length == (d.parameters?.Length ?? 0));
            PlayerLoop.Call(d.target, m, d.parameters);
        }
    }
}

/// <summary>Tweens a value from its start to its target over duration seconds after delay, while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay, duration = 1f;
    float elapsed;

    public void ResetToBeginning() { elapsed = 0; Apply(0); }

    void Update()
    {
        // NGUI tweens ignore the time scale by default; this one uses scaled Time.deltaTime, so a
        // timeScale of 0 freezes it.
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Lerp(0, 1, (elapsed - delay) / duration);
        Apply(elapsed < delay ? 0 : t);
        // NGUI also offers Loop and PingPong styles; this stub always plays once and then disables
        // itself.
        if (t >= 1) enabled = false;
    }

    protected abstract void Apply(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f, value = 1f;
    /// <summary>
    /// NGUI's TweenAlpha writes the widget's alpha; here the result only lands in value, so nothing
    /// on screen fades.
    /// </summary>
    protected override void Apply(float f) { value = from + (to - from) * f; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        t.from = t.value;
        t.to = alpha;
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localPosition = from + new Vector3((to.x - from.x) * f, (to.y - from.y) * f, (to.z - from.z) * f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
    protected override void Apply(float f) { transform.localScale = from + new Vector3((to.x - from.x) * f, (to.y - from.y) * f, (to.z - from.z) * f); }
}

public class TweenVolume : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Apply(float f) { GetComponent<AudioSource>().volume = from + (to - from) * f; }

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        TweenVolume t = Begin<TweenVolume>(go, duration);
        t.from = go.GetComponent<AudioSource>().volume;
        t.to = targetVolume;
        return t;
    }
}
