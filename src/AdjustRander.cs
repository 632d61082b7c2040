using UnityEngine;

/// <summary>
/// Puts the renderers under this object in the render queue of the panel it sits in.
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
