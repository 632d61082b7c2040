// Stand-in for NGUI (the Unity UI plug-in, not on these machines): the widgets keep their values
// (UILabel.text, UISprite.spriteName, UISlider.value, panel depths) for the host's screen print;
// nothing is drawn. The project's own NGUI files (AnimationOrTween/, UIViewport.cs) stay in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The root of a UI hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UIWidget : MonoBehaviour
{
    public delegate void OnRenderCallback(Material mat);

    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    /// <summary>The draw call the widget is batched into; none, since nothing is drawn.</summary>
    public UIDrawCall drawCall;

    /// <summary>Called with the widget's material each frame it would be drawn.</summary>
    public OnRenderCallback onRender;
    readonly Material mMaterial = new Material((Shader)null);

    void LateUpdate()
    {
        if (onRender != null) onRender(mMaterial);
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UISlider : UIWidget
{
    public float value;
}

public class UIPanel : MonoBehaviour
{
    int mDepth;
    int mSortingOrder;

    public int startingRenderQueue = 3000;
    /// <summary>The clipped area: centre x, centre y, width, height.</summary>
    public Vector4 clipRange;
    public Vector2 clipOffset;

    /// <summary>Raised with the new queue when the panel's render queue changes.</summary>
    public event Action<int> OnQueueChanged;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set
        {
            if (mSortingOrder == value) return;
            mSortingOrder = value;
            if (OnQueueChanged != null) OnQueueChanged(startingRenderQueue);
        }
    }
}

/// <summary>A callback list entry, as NGUI's onFinished/onClick lists hold them.</summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Calls the target's method of that name.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        System.Reflection.MethodInfo m = Engine.FindMethod(target.GetType(), methodName);
        mCallback = () => Engine.Call(target, m, null);
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate found = list.Find(d => d.mCallback == callback);
        if (found != null) return found;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Calls each entry in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

/// <summary>
/// A tween over simulated time: it waits delay seconds, then samples from 0 to 1 (or back) over
/// duration seconds, disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mBegun;
    float mStartTime;
    float mFactor;
    int mDirection = 1;

    void Start()
    {
        Update();
    }

    void Update()
    {
        if (!mBegun)
        {
            mBegun = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime) return;
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            mDirection = -mDirection;
        }
        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(mFactor, false);
    }

    public void Play()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void ResetToBeginning()
    {
        mBegun = false;
        mFactor = mDirection > 0 ? 0f : 1f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(
            Mathf.LerpUnclamped(from.x, to.x, factor),
            Mathf.LerpUnclamped(from.y, to.y, factor),
            Mathf.LerpUnclamped(from.z, to.z, factor)));
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        foreach (UIWidget w in GetComponents<UIWidget>()) w.color.a = from * (1f - factor) + to * factor;
    }
}

/// <summary>
/// Receives the OnClick and OnPress that the host (or NGUI's camera) sends to its object; a disabled
/// UIButton has no collider, so it gets none.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick()
    {
        if (onClick != null && UIButton.Receives(gameObject)) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null && UIButton.Receives(gameObject)) onPress(gameObject, isPressed);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}


/// <summary>Calls its lists on the press, release, drag-out and click sent to its object.</summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state = State.Normal;

    public virtual void SetState(State newState, bool instant)
    {
        state = newState;
    }

    /// <summary>Shows pressed while held, normal again when let go.</summary>
    void OnPress(bool isPressed)
    {
        if (state != State.Disabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}

/// <summary>
/// A button: its object's sprite shows normalSprite or, while pressed, pressedSprite; disabled, it
/// receives no clicks.
/// </summary>
public class UIButton : UIButtonColor
{
    string mNormalSprite = string.Empty;
    public string pressedSprite = string.Empty;
    bool mButtonEnabled = true;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (state == State.Normal) Show(value);
        }
    }

    public override void SetState(State newState, bool instant)
    {
        base.SetState(newState, instant);
        Show(newState == State.Pressed ? pressedSprite : mNormalSprite);
    }

    void Show(string sprite)
    {
        UISprite target = GetComponent<UISprite>();
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }

    public bool isEnabled
    {
        get { return mButtonEnabled; }
        set
        {
            mButtonEnabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    internal static bool Receives(GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.mButtonEnabled;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}

public class UIScrollBar : MonoBehaviour { }

/// <summary>A scroll view: the panel that its content moves in.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public Movement movement = Movement.Horizontal;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public bool disableDragIfFits;

    /// <summary>Moves the content back to its start.</summary>
    public void ResetPosition(bool toEnd)
    {
        MoveTo(Vector3.zero);
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        MoveTo(Vector3.zero);
    }

    /// <summary>Places the content so that local point p of the view sits at the clip centre.</summary>
    internal void MoveTo(Vector3 p)
    {
        UIPanel panel = GetComponent<UIPanel>();
        transform.localPosition = -p;
        if (panel != null) panel.clipOffset = new Vector2(p.x, p.y);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>
/// Lays out its active children in a grid, in child order, each cell the size of the child's
/// largest widget; columns 0 puts them all in one row.
/// </summary>
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public int columns;
    public bool repositionNow;
    public OnReposition onReposition;

    void LateUpdate()
    {
        if (repositionNow) Reposition();
    }

    public void Reposition()
    {
        repositionNow = false;
        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        int column = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            Vector2 size = Size(child);
            child.localPosition = new Vector3(x, y, child.localPosition.z);
            x += size.x;
            rowHeight = Mathf.Max(rowHeight, size.y);
            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y -= rowHeight;
                rowHeight = 0f;
            }
        }
        if (onReposition != null) onReposition();
    }

    static Vector2 Size(Transform t)
    {
        Vector2 size = Vector2.zero;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(true))
        {
            size.x = Mathf.Max(size.x, w.width);
            size.y = Mathf.Max(size.y, w.height);
        }
        return size;
    }
}

/// <summary>Moves its scroll view so that a child of its object sits at the centre, and tells onCenter.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    /// <summary>Centres on the first active child.</summary>
    public void Recenter(bool immediate)
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                CenterOn(child);
                return;
            }
        }
    }

    public void CenterOn(Transform target)
    {
        UIScrollView view = GetComponentInParent<UIScrollView>();
        if (view != null) view.MoveTo(view.transform.InverseTransformPoint(target.position));
        if (onCenter != null) onCenter(target.gameObject);
    }
}
