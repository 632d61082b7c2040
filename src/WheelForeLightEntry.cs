/*
 * Sets up a fore-light material on this object's mesh and stores its starting world position. It
 * then offers two separate controls: PlayAnimation starts or stops a fast vertical ping-pong
 * jitter through TweenPosition, and PlayForeLightFlash switches a shader flag. InitData has to run
 * after Awake and before PlayAnimation, because it records originPos; otherwise the jitter would
 * centre on Vector3.zero.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class WheelForeLightEntry : AppView
{
    MeshRenderer mr;
    Vector3 originPos = Vector3.zero;
    TweenPosition tweenPos;
    /// <summary>
    /// Half the jitter swing. The tween runs from originPos.y + 0.002 to originPos.y - 0.002, which
    /// is a 0.004 world-unit travel.
    /// </summary>
    float distenct = 0.002f;

	public int id;
	public int ID{
		get{ return id;}
	}

    void Awake ()
    {
        mr = GetComponent<MeshRenderer>();
        tweenPos = GetComponent<TweenPosition>();
    }

    public void InitData ()
    {
        Shader shader = Shader.Find("Shader Forge/wheelforelight");
        // In Unity, reading MeshRenderer.material gives a per-renderer material instance, so these
        // settings do not change other objects sharing the asset.
        mr.material.shader = shader;
        Texture wheelforelight = WheelMgr.LoadAsset<Texture2D>("WheelForeLight", typeof(Texture2D));
        Texture lightbase = WheelMgr.LoadAsset<Texture2D>("lightbase", typeof(Texture2D));
        mr.material.SetTexture("_wheelforelight", wheelforelight);
        mr.material.SetTexture("_lightbase", lightbase);
        // This is the anchor for both the tween endpoints and the snap-back in
        // PlayAnimation(false).
        originPos = transform.position;
        mr.material.SetFloat("_openwheelforelight",(0));
    }

    public void PlayAnimation (bool isshow)
    {
        if (isshow) {
            // Resetting before the endpoints are reassigned restarts the ping-pong from the upper
            // position.
            tweenPos.ResetToBeginning ();
            tweenPos.from = new Vector3 (originPos.x, originPos.y + distenct, originPos.z);
            tweenPos.to = new Vector3 (originPos.x, originPos.y - distenct, originPos.z);
            // Each leg lasts 0.04 seconds, and PingPong keeps repeating until the tweener is
            // disabled.
            tweenPos.duration = 0.04f;
            tweenPos.style = UITweener.Style.PingPong;
            tweenPos.Play ();
        } else {
            // isshow is false in this branch, so this disables the tweener. The position is
            // restored next because stopping can leave the object partway through a swing.
            tweenPos.enabled = isshow;
            transform.position = originPos;
        }
    }

    /// <summary>
    /// 播放前景闪光打开关闭
    /// </summary>
    public void PlayForeLightFlash (bool isshow)
    {
        if (isshow) {
            mr.material.SetFloat ("_openwheelforelight", (1));
        } else {
            mr.material.SetFloat ("_openwheelforelight", (0));
        }
    }
}
