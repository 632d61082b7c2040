// Stand-in for NGUI (the Unity UI plug-in, not on these machines): the widgets keep their values
// (UILabel.text, UISprite.spriteName, UISlider.value, panel depths) for the host's screen print;
// nothing is drawn. The project's own NGUI files (AnimationOrTween/, UIViewport.cs) stay in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The root of a UI hierarchy.</summary>
public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    /// <summary>The draw call the widget is batched into; none, since nothing is drawn.</summary>
    public UIDrawCall drawCall;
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

/// <summary>Receives the OnClick that the host (or NGUI's camera) sends to its object.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
