/*
 * Enlarges the object to 1.1 times its size while it is pressed and returns it to unit scale on
 * release or drag-out. The UIEventTrigger handlers for these events are replaced in Awake.
 */
using UnityEngine;

/// <summary>
/// 缩放按钮
/// </summary>
public class UIScaleButton : MonoBehaviour {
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

        eventTrigger.onDragOut.Clear();
        eventTrigger.onDragOut.Add(del);

    }

    void OnBtnPress()
    {
        gameObject.transform.localScale = Vector3.one * 1.1f;
    }

    void OnBtnRelease()
    {
        // Always returns to unit scale, not to whatever scale the object had before the press.
        gameObject.transform.localScale = Vector3.one;
    }
}
