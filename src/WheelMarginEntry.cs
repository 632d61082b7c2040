using UnityEngine;

/// <summary>
/// The frame around the reels; InitData puts the section's standing margin effect on it.
/// </summary>
public class WheelMarginEntry : AppView
{
    public void InitData()
    {
        string effectName = DataMgr.GetSection().marginEffect.stand;
        GameObject prefab = string.IsNullOrEmpty(effectName) ? null : WheelMgr.LoadEffect<GameObject>(effectName, typeof(GameObject));
        if (prefab != null)
        {
            Instantiate(prefab, transform);
        }
    }
}
