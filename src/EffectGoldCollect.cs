using LuaInterface;
using UnityEngine;

/// <summary>
/// One coin of the collect effect: after mTimeDelay it flies from the start to the end position in
/// mTime seconds, then calls the finish function.
/// </summary>
public class EffectGoldCollect : MonoBehaviour
{
    public float mTime = 1.0f;
    public float mTimeDelay;

    private Transform mStartPos;
    private Transform mEndPos;
    private LuaFunction mFinishDel;
    private float mTimer;
    private bool mIsPlaying;

    public void Init(Transform startPos, Transform endPos, LuaFunction finishDel)
    {
        mStartPos = startPos;
        mEndPos = endPos;
        mFinishDel = finishDel;
    }

    public void Show()
    {
        mTimer = 0f;
        mIsPlaying = mStartPos != null && mEndPos != null;
        if (mIsPlaying)
        {
            transform.position = mStartPos.position;
        }
    }

    void Update()
    {
        if (!mIsPlaying)
        {
            return;
        }
        mTimer += Time.deltaTime;
        float percent = mTime > 0f ? Mathf.Clamp01((mTimer - mTimeDelay) / mTime) : 1f;
        transform.position = mStartPos.position * (1f - percent) + mEndPos.position * percent;
        if (percent >= 1f)
        {
            mIsPlaying = false;
            if (mFinishDel != null)
            {
                mFinishDel.Call();
            }
        }
    }
}
