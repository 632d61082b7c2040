/*
 * Drives a prize wheel spin: PlayScroll loads the bonus record and arms the state, Update speeds
 * the wheel up for 2.5 seconds, then snaps it near the prize angle and slows it until it has
 * turned two full circles, and the PlayReset coroutine tweens it onto the exact prize angle before
 * OnFinished hands the record to the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System;
using Data;

public class BonusEntry : AppView
{
    /// <summary>
    /// 是否开始转动
    /// </summary>
    private bool isRunBonus = false;
    /// <summary>
    /// 是否开始减速
    /// </summary>
    private bool isBeginStop = false;

    private Data.Bonus bonusData;
	/// <summary>
	/// 转盘的位置大小
	/// </summary>
    private float perAngle;
	private float originAngle ;
    /// <summary>
    /// 转盘转动的速度
    /// </summary>
    private float bonusSpeed = 90;
    /// <summary>
    /// 转动保持匀速的计时器
    /// </summary>
    private float holdTimer = 2;
	/// <summary>
	/// Degrees turned since deceleration began; it is compared with targetAngle to end the spin and
	/// gives the tween's start angle.
	/// </summary>
	private float bonusAngle ;
    private float targetAngle;
    /// <summary>
    /// 最小的速度
    /// </summary>
    private float minSpeed = 4;
	private float stopTime = 0.4f ;

    private Transform mtransform;
    private TweenRotation tweenRot ;

    /// <summary>
    /// Set by PlayScroll and invoked with the same bonus record once the final tween finishes.
    /// </summary>
    Action<Data.Bonus> bonusFunc;

    void Awake()
    {
        mtransform = transform;
        tweenRot = GetComponent<TweenRotation>();
    }

    /// <summary>
    /// 下转轮
    /// </summary>
    public void PlayScroll(Action<Data.Bonus> func)
    {
        bonusFunc = func;
        bonusData = RecordMgr.GetBonus();

        isRunBonus = true;
        isBeginStop = false;
        // Restart the timer and speed so each spin accelerates again from 10 degrees per second.
        holdTimer = 0f;
        bonusSpeed = 10;

        perAngle = 360 / DataMgr.GetBonusSize();
        // Deceleration ends after two full turns (720 degrees) measured from originAngle.
        targetAngle = 360 * 2f;

        //因为退出的时候角度是负的，这里统一清0
        mtransform.eulerAngles = Vector3.zero;
        // Random offset of up to half a slot either side, e.g. angel 90 with 8 slots of 45 and a
        // random value of 0.25 gives 90 - 11.25 = 78.75.
        originAngle = bonusData.angel + perAngle * (UnityEngine.Random.value - 0.5f);
    }

    /// <summary>
    /// 转轮角度复位
    /// </summary>
    public void ResetRotation()
    {
        mtransform.eulerAngles = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunBonus)
        {
            if (!isBeginStop)
            {
                holdTimer += Time.deltaTime;

                if (bonusSpeed < 1000)
                {
                    // Growth is proportional to speed, so it is exponential: rate 4 per second
                    // during the first second, 10 afterwards, up to the 1000 cap.
                    if(holdTimer > 1)
                    {
                        bonusSpeed += bonusSpeed * Time.deltaTime * 10;
                    }
                    else
                    {
                        bonusSpeed += bonusSpeed * Time.deltaTime * 4;
                    }
                    
                }
                else
                {
                    bonusSpeed = 1000;
                }

                mtransform.Rotate(0, 0, -bonusSpeed * Time.deltaTime);

                if (holdTimer > 2.5)
                {
                    isBeginStop = true;
                    bonusAngle = 0;
	                // Jumping to originAngle while spinning fast hides the snap; from here the
	                // wheel's angle is originAngle - bonusAngle.
	                mtransform.eulerAngles = new Vector3(0f,0f,originAngle);
                }
            }
            else
            {
                // Speed decays proportionally above 250, more gently down to 10, then linearly,
                // with 2 as the floor.
                if (bonusSpeed > 250)
                {
                    bonusSpeed -= bonusSpeed * Time.deltaTime * 2;
                }
                else if(bonusSpeed < 250 && bonusSpeed > 10)
                {
                    bonusSpeed -= bonusSpeed * Time.deltaTime * 0.7f;
                }
                else if (bonusSpeed < 10 && bonusSpeed > 2)
                {
                    bonusSpeed -= Time.deltaTime ;
                }
                else
                {
                    bonusSpeed = 2;
                }

                bonusAngle += bonusSpeed * Time.deltaTime;
                mtransform.Rotate(0, 0, -bonusSpeed * Time.deltaTime);

                if (bonusAngle >= targetAngle)
                {
                    // The wheel is left at originAngle - bonusAngle, slightly past 720 degrees
                    // turned.
                    bonusSpeed = 0;
                    isRunBonus = false;
                    StartCoroutine(PlayReset());
                }
            }
        }
    }
	
	IEnumerator PlayReset()
	{
		yield return new WaitForSeconds(stopTime);

		tweenRot.ResetToBeginning();
		tweenRot.duration = 2;
		tweenRot.delay = 0 ;
        // The tween starts where the wheel stopped and ends at -720 + angel, which equals the
        // prize angle modulo 360, so the gap from the random offset and overshoot is closed
        // smoothly over 2 seconds.
        tweenRot.from = new Vector3(0f, 0f, -bonusAngle + originAngle);
        tweenRot.to = new Vector3(0f, 0f, -targetAngle + bonusData.angel);

        EventDelegate.Add(tweenRot.onFinished, OnFinished);
        tweenRot.PlayForward();
	}

    void OnFinished()
    {
        if(bonusFunc != null)
        {
            bonusFunc(bonusData);
        }
    }
}
