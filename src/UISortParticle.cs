/*
 * Keeps the renderers under this object drawing at a fixed place relative to the target UIPanel.
 * Each LateUpdate, and whenever the panel raises OnQueueChanged, their materials are set two
 * queues below the panel's starting render queue. AdjustPanelOrder and AdjustRQ offer other
 * placements: by sorting order, or one queue in front of or behind a widget's draw call. All three
 * record what they applied in oldRQ and skip the work while it is unchanged.
 */
using UnityEngine;

public class UISortParticle : MonoBehaviour
{
    [HideInInspector]
    public RenderType m_type;

    public enum RenderType
    {
        FRONT,
        BACK
    }

    public UIPanel target;
    private UIWidget InFrontOfWidget;
    /// <summary>
    /// Last value applied by any of the three adjust methods; each method returns early when the
    /// new value equals it.
    /// </summary>
    private int oldRQ;

    private void Awake()
    {
        if(target != null)
        {
            // Subscribing applies a queue change immediately, but only if target is set before
            // Awake; LateUpdate applies it anyway, at little cost because of the oldRQ check.
            target.OnQueueChanged += onQueueChange;
        }
    }

    private void OnDestroy()
    {
        if (target != null)
        {
            target.OnQueueChanged -= onQueueChange;
        }
    }

    private void onQueueChange(int queue)
    {
        AdjustPanelRenderQueue();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        AdjustPanelRenderQueue();
    }

    public void AdjustPanelOrder()
    {
        if (target == null)
        {
            return;
        }
        // Puts every renderer one sorting order above the panel; oldRQ is updated only when this
        // object has its own Renderer.
        if (target.sortingOrder == oldRQ)
        {
            return;
        }
        var rs = transform.GetComponentsInChildren<Renderer>();
        if (rs == null)
        {
            return;
        }

        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].sortingOrder = target.sortingOrder + 1;
        }
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().sortingOrder = target.sortingOrder + 1;
            oldRQ = target.sortingOrder;
        }
    }

    /// <summary>
    /// 调整粒子渲染队列
    /// </summary>
    public void AdjustPanelRenderQueue()
    {
        if(target == null)
        {
            return;
        }
        if (target.startingRenderQueue == oldRQ)
        {
            return;
        }
        var rs = transform.GetComponentsInChildren<Renderer>();
        if (rs == null)
        {
            return;
        }

        for (int i = 0; i < rs.Length; i++)
        {
            if (rs[i].sharedMaterial != null)
            {
                // This writes the shared material, so every renderer using it changes; a panel
                // starting at 3000 puts these renderers at 2998, drawn before the panel's widgets.
                rs[i].sharedMaterial.renderQueue = target.startingRenderQueue-2;
            }
            // The sorting order is reset to 0 so that an earlier AdjustPanelOrder call does not
            // keep these renderers above the panel.
            rs[i].sortingOrder = 0;
        }
        oldRQ = target.startingRenderQueue;
    }

    /// <summary>
    /// 根据widget变更层级
    /// </summary>
    public void AdjustRQ()
    {
        if (InFrontOfWidget == null || InFrontOfWidget.drawCall == null)
            return;
        int rq = InFrontOfWidget.drawCall.renderQueue;
        // One queue above the widget's draw call for FRONT, one below for BACK.
        rq += m_type == RenderType.FRONT ? 1 : -1;

        if (oldRQ == rq)
            return;

        var rs = transform.GetComponentsInChildren<Renderer>();
        if (rs == null)
            return;
        for (int i = 0; i < rs.Length; i++)
        {
            for (int j = 0; j < rs[i].materials.Length; j++)
            {
                if (rs[i].materials[j] != null)
                {
                    rs[i].materials[j].renderQueue = rq;
                }
            }
        }
        oldRQ = rq;
    }
}
