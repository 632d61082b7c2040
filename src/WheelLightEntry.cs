using UnityEngine;
using Data;

/// <summary>
/// The light behind one reel (matched by id): it shows the section's light effect for the reel's
/// state, one at a time, and the fast-roll arrow on top while a reel runs fast.
/// </summary>
public class WheelLightEntry : AppView
{
    public enum WheelBgType
    {
        Normal,
        Little,
        Big,
        LockWheel,
        TriggerSpecial,
        Roll,
        Special,
    }

    public int id;
    public int ID
    {
        get { return id; }
    }

    WheelBgType mBgType;
    GameObject mBgEffect;
    GameObject mFastEffect;

    public void InitData()
    {
        ShowWheelBgEffect(WheelBgType.Normal);
    }

    public void ShowWheelBgEffect(WheelBgType type)
    {
        LightEffect light = DataMgr.GetSection().lightEffect;
        string effectName = light.normal;
        switch (type)
        {
            case WheelBgType.Little: effectName = light.little; break;
            case WheelBgType.Big: effectName = light.big; break;
            case WheelBgType.LockWheel: effectName = light.lockWheel; break;
            case WheelBgType.TriggerSpecial: effectName = light.special_trigger; break;
            case WheelBgType.Roll: effectName = light.roll; break;
            case WheelBgType.Special: effectName = light.special; break;
        }
        mBgType = type;
        Replace(ref mBgEffect, effectName);
    }

    public void ShowFast()
    {
        Replace(ref mFastEffect, DataMgr.GetSection().lightEffect.arrow);
    }

    public void CloseBlink()
    {
        Replace(ref mFastEffect, null);
    }

    public void CloseRoll()
    {
        if (mBgType == WheelBgType.Roll)
        {
            ShowWheelBgEffect(WheelBgType.Normal);
        }
    }

    public void CloseLockEffect()
    {
        if (mBgType == WheelBgType.LockWheel)
        {
            ShowWheelBgEffect(WheelBgType.Normal);
        }
    }

    /// <summary>
    /// Destroys the effect held in slot and puts an instance of the named effect there, if any.
    /// </summary>
    void Replace(ref GameObject slot, string effectName)
    {
        if (slot != null)
        {
            Destroy(slot);
            slot = null;
        }
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        GameObject prefab = WheelMgr.LoadEffect<GameObject>(effectName, typeof(GameObject));
        if (prefab != null)
        {
            slot = Instantiate(prefab, transform);
        }
    }
}
