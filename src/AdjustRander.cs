using UnityEngine;

/// <summary>
/// Draws the renderers under this object just above the widgets of the panel it sits in.
/// </summary>
public class AdjustRander : MonoBehaviour
{
    void Start()
    {
        UIPanel panel = GetComponentInParent<UIPanel>();
        if (panel != null)
        {
            LuaFramework.Manager.UIManager.Instance.ChangeRenderQueueNow(gameObject, panel);
        }
    }
}
