/*
 * Pop-up holding a mission row and progress sprite; it slides in by playing its position tween
 * forward at start.
 */
using System.Collections.Generic;
using LuaFramework.Manager;
using LuaFramework;
using UnityEngine;
using Data;

public class UIDailyMissionPop : MonoBehaviour
{
	// 节点
	public TweenPosition _tweenPosition;
	public UISprite _spProgress;
	public UIDailyMissionCell _cell;

	// 开始动画
	void Start()
	{
		_tweenPosition.PlayForward();
	}

	// 进度条
	public List<float> _progressValueList = new List<float>();
}
