/*
 * Sets up every child gold-collect effect together. It moves the children's render queue under the
 * given top panel and passes the same start point, end point and finish callback to each child.
 * Show then starts them all at once.
 */
using UnityEngine;
using LuaInterface;
using LuaFramework.Manager;

public class EffectGoldCollectManager : MonoBehaviour
{
    EffectGoldCollect[] goldList;
    void Awake()
    {
        goldList = this.gameObject.GetComponentsInChildren<EffectGoldCollect>();
    }
    public void Init(Transform startPos, Transform endPos, UIPanel panelTop, LuaFunction finishDel)
    {
        UIManager.Instance.ChangeRenderQueueNow(this.gameObject, panelTop);
        foreach (var gold in goldList)
        {
            gold.Init(startPos, endPos, finishDel);
        }
    }

    public void Show()
    {
        foreach (var gold in goldList)
        {
            gold.Show();
        }
    }

    /// <summary>
    /// Returns the longest duration plus delay among the children, or 0 if there are none.
    /// </summary>
    public float GetPlayTime()
    {
        float PlayTime = 0.0f;
        foreach (var gold in goldList)
        {
            if (PlayTime < gold.mTime + gold.mTimeDelay)
            {
                PlayTime = gold.mTime + gold.mTimeDelay;
            }
        }
        return PlayTime;
    }

}
