/*
 * Tints every child label, including inactive ones, with mPressColor while the object is pressed,
 * and restores the labels on release or drag-out. Awake adds a UIEventTrigger if needed and
 * replaces its press, release and drag-out handlers.
 */
using UnityEngine;

/// <summary>
/// 在UIButton预制上效果不太好，需要新建一个纯粹的UIButton预制
/// </summary>
public class UILabelButton : MonoBehaviour {
    public Color mPressColor = Color.grey;

    /// <summary>
    /// 默认label颜色
    /// </summary>
    private Color mDefaultColor;
    private UILabel[] mLabelList;
    private void Awake()
    {
        
        UIEventTrigger eventTrigger = gameObject.GetComponent<UIEventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = gameObject.AddComponent<UIEventTrigger>();
        }
        mLabelList = gameObject.GetComponentsInChildren<UILabel>(true);

        // Handlers are bound by method name, so renaming OnBtnPress or OnBtnRelease breaks the
        // binding without a compile error.
        EventDelegate del = new EventDelegate(this, "OnBtnPress");
        eventTrigger.onPress.Clear();
        eventTrigger.onPress.Add(del);

        del = new EventDelegate(this, "OnBtnRelease");
        eventTrigger.onRelease.Clear();
        eventTrigger.onRelease.Add(del);

        // Dragging out counts as a release, so the labels are restored when the touch leaves the
        // button.
        eventTrigger.onDragOut.Clear();
        eventTrigger.onDragOut.Add(del);
    }

    void OnBtnPress()
    {
        if (mLabelList.Length > 0)
        {
            // The restore colour is read from the first label at each press, so every label
            // returns to that one colour.
            mDefaultColor = mLabelList[0].color;
        }
        foreach (var item in mLabelList)
        {
            item.color = mPressColor;
        }
    }

    void OnBtnRelease()
    {
        foreach (var item in mLabelList)
        {
            item.color = mDefaultColor;
        }
    }
}
