/*
 * Swaps the UITexture on the same object between mNormalTexture and mPressTexture as it is pressed
 * and released. The UIEventTrigger's press, release and drag-out handlers are replaced in Awake,
 * and the normal texture is shown from the start.
 */
using UnityEngine;

/// <summary>
/// 图片按照方式改变
/// </summary>
public class UITextureButton : MonoBehaviour {
    public Texture mNormalTexture;
    public Texture mPressTexture;
    private UITexture mTexture;
    private void Awake()
    {
        UIEventTrigger eventTrigger = gameObject.GetComponent<UIEventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = gameObject.AddComponent<UIEventTrigger>();
        }
        EventDelegate del = new EventDelegate(this, "OnBtnPress");
        eventTrigger.onPress.Clear();
        eventTrigger.onPress.Add(del);

        del = new EventDelegate(this, "OnBtnRelease");
        eventTrigger.onRelease.Clear();
        eventTrigger.onRelease.Add(del);

        // Dragging out counts as a release and brings back the normal texture.
        eventTrigger.onDragOut.Clear();
        eventTrigger.onDragOut.Add(del);

        // Without a UITexture, both handlers do nothing.
        mTexture = gameObject.GetComponent<UITexture>();
        if (mTexture != null)
        {
            mTexture.mainTexture = mNormalTexture;
        }
    }

    void OnBtnPress()
    {
        if (mTexture != null)
        {
            mTexture.mainTexture = mPressTexture;
        }
    }

    void OnBtnRelease()
    {
        if (mTexture != null)
        {
            mTexture.mainTexture = mNormalTexture;
        }
    }
}
