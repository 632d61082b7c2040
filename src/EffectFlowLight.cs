/*
 * Drives a looping flow-light effect on the sprite's material. Each render callback moves a UV
 * offset forward and writes it to the shader. When the offset reaches its limit, the effect is
 * switched off and a restart is scheduled after a delay.
 */
using UnityEngine;

public class EffectFlowLight : MonoBehaviour
{
    public float mStartUvX;
    private float mTotalUvX;
    public float mUvXPerFrame = 0.02f;
    public float mUvXMax = 0.9f;
    public float mTimeInteval = 3.0f;
    private float mAddUvX;
    private bool mIsPlaying;

    void Awake()
    {
        var img = this.gameObject.GetComponent<UISprite>();

        img.onRender += UpdateValue;

        mTotalUvX = 0.0f;
        mAddUvX = 0.0f;
        mIsPlaying = true;
    }

    private void UpdateValue(Material mat)
    {
        if (mIsPlaying)
        {
            mAddUvX += mUvXPerFrame;

            mTotalUvX += mUvXPerFrame;

            mat.SetFloat("_FlowUVX", mStartUvX + mAddUvX);
            mat.SetFloat("_openFlowLight", 1.0f);

            // With the defaults of 0.02 per render and a 0.9 limit, one pass lasts about 45
            // renders, followed by a 3-second pause.
            if (mAddUvX >= mUvXMax)
            {
                mIsPlaying = false;
                mat.SetFloat("_openFlowLight", 0.0f);
                Invoke("PlayOnceAgain", mTimeInteval);
            }
        }
        else
        {
            mat.SetFloat("_openFlowLight", 0.0f);
        }
    }

    private void PlayOnceAgain()
    {
        mAddUvX = 0.0f;
        mIsPlaying = true;
    }
}
