/*
 * Spins a wheel object about its z axis to a chosen angle over a fixed time. Init must run first:
 * it stores the finish callback and sets the total angle. PlayScroll then resets the wheel to zero
 * and starts a coroutine. The coroutine eases the rotation along a randomly picked animation
 * curve, snaps to the final angle, calls the callback and clears the spinning flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UILuckyWheel : MonoBehaviour
{

    public GameObject mWheel;
    public GameObject mBtnSpin;
	public List<AnimationCurve> animationCurves;
	public List<UILabel> mLabelList = new List<UILabel>();
	public float mTotalTime = 3f;                        
	public float mBaseAngle = 720f; //default Base Angle  
	public float mOffsetAngle = 6f; //Offset Angle        
	public bool mIsTest;
	float mTotalAngle = 0.0f;
	Action mFinishDel;

	bool mIsSpin = false;
	public bool IsSpin{get{ return mIsSpin; }}
	public void Init(int targetAngle,Action finishDel)
	{
		mFinishDel = finishDel;
		// With base 720, target 90 and offset 6, the total is 810 plus a random amount between -3
		// and 3: two full turns, then a stop near the target.
		mTotalAngle = mBaseAngle + targetAngle + (UnityEngine.Random.value-0.5f) * mOffsetAngle; //near the target
	}

	void OnGUI()
	{
		if (mIsTest == false)
			return;
		if (GUI.Button(new Rect(0, 0, 50, 50), "1"))
		{
			// The test button writes each index into the first 20 labels, so mLabelList needs at
			// least 20 entries here.
			for(int i = 0; i < 20;i++)
			{
				mLabelList[i].text = i.ToString();
			}
			Init(0,null);
			PlayScroll();
		}
	}


	public void PlayScroll()
	{
		mWheel.transform.eulerAngles = Vector3.zero;
		StartCoroutine(SpinTheWheel(mTotalTime, mTotalAngle));
	}
	IEnumerator SpinTheWheel(float time, float maxAngle)
	{
		mIsSpin = true;
		float timer = 0.0f;
		float startAngle = mWheel.transform.eulerAngles.z;
		// PlayScroll zeroes the rotation first, so startAngle is normally 0 and maxAngle keeps the
		// full total.
		maxAngle = maxAngle - startAngle;
		int animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);
		Debug.Log("Animation Curve No. : " + animationCurveNumber);

		while (timer < time)
		{
			// The curve is sampled at normalized time 0..1 and scales the whole span. The
			// assignment after the loop then sets the exact end angle whatever the curve's last
			// sample was.
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time); 
			mWheel.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return null;
		}
		mWheel.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
		if(mFinishDel != null)
			mFinishDel();
		mIsSpin = false;
	}
}
