/*
 * Holds one daily mission's progress for a player, saved by Unity serialization. Progress is
 * counted by mission type, using the static definition in _baseInfo. That definition is not
 * serialized, so it must be assigned before any method runs, because each method reads its type
 * and requireCondition.
 */
using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

[System.Serializable]
public class MyDailyMissionItem
{
	public int _id;

	public bool _isFinish;

	public bool _isGetReward;

	public int _curProgress;

	public List<int> _param1 = new List<int>();

	[NonSerialized]
	public DailyMissionItem _baseInfo;

	/// <summary>
	/// Returns true only on the call that completes the mission. Once _isFinish is set, each later
	/// call returns false without changing progress.
	/// </summary>
	public bool UpdateMission(int value)
	{
		if (_isFinish) return false;

		bool isFinish = false;

		switch (_baseInfo.type)
		{
			// Progress keeps the best (lowest) rank seen. With requireCondition 3, a value of 2
			// after 10 sets progress to 2 and finishes; a value of 0 is stored but does not
			// finish.
			case DailyMissionType.TournamentRank:
				//名次越低，值越小
				if (_curProgress <= 0 || value < _curProgress)
				{
					_curProgress = value;
					if (_curProgress > 0 && _curProgress <= _baseInfo.requireCondition)
					{
						isFinish = true;
					}
				}
				break;
			// Counts distinct values in _param1, so a repeat of a value already seen changes
			// nothing.
			case DailyMissionType.PlayDifferentLevel:
				if (!_param1.Contains(value))
				{
					_param1.Add(value);
					_curProgress = _param1.Count;
					if (_curProgress >= _baseInfo.requireCondition)
					{
						isFinish = true;
					}
				}

				break;
            // Every other mission type adds one per call and ignores value.
            default:
                _curProgress++;
                if (_curProgress >= _baseInfo.requireCondition)
                {
                    isFinish = true;
                }
                break;
		}

		if (isFinish)
		{
			_isFinish = true;
		}

		return isFinish;
	}

	public float GetFloatProgress()
	{
		float progress = 0;

		switch (_baseInfo.type)
		{
			// Rank missions have no partial progress: 0 until finished, then 1.
			case DailyMissionType.TournamentRank:
				if (_isFinish)
					progress = 1;
				break;
			default:
				// A requireCondition of zero gives infinity, or NaN with no progress, which is then
				// clamped to 1.
				progress = 1.0f * _curProgress / _baseInfo.requireCondition;

				if (progress > 1 || float.IsNaN(progress))
				{
					progress = 1;
				}

				break;
		}

		return progress;
	}

	public string GetLabelProgress()
	{
		string progress = string.Empty;
		switch (_baseInfo.type)
		{
			case DailyMissionType.TournamentRank:
			if (_isFinish)
				progress = "1/1";
			else
				progress = "0/1";

				break;

        default:

				// The numerator is capped, so 7 done of 5 required shows "5/5".
				if (_curProgress > _baseInfo.requireCondition)
				{
					progress = _baseInfo.requireCondition + "/" + _baseInfo.requireCondition;
				}
				else
				{
					progress = _curProgress + "/"  + _baseInfo.requireCondition;
				}
				break;
		}

		return progress;
	}
}
