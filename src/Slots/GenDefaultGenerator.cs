/*
 * Draws the normal stop position for every non-bonus wheel into generateRecord.randomList. One
 * weighted draw over a ratio table picks the mode: a result of 0 uses each wheel's base weights,
 * and anything else uses the wheel's plan weights for the player's level or freespin state.
 * Nothing is done when an earlier step already chose the layout (isChoose or isFreespin).
 */
using Data;
using LuaFramework;
using System.Collections.Generic;
using UnityEngine;

namespace Slots
{
	public class GenDefaultGenerator : IGenerator
	{
		/// <summary>
		/// 生成轮盘随机停止位置
		/// </summary>
		public GenDefaultGenerator()
		{
		}

		public Record Generate(Record record, SlotMachine slot)
		{
			if (record.generateRecord.isChoose)
			{
				return record;
			}
			if (record.generateRecord.isFreespin)
			{
				return record;
			}
			// randomList is cleared in place, so any record still holding this same list object
			// sees it change.
			record.generateRecord.randomList.Clear();
			int playerLevel = PlayerInfoManager.Instance.PlayerInfo.Level;
			int ret;
			List<int> weightEasy = null;
			// Level tiers are: below 6 uses ratio and plan 3, 6 to 10 uses 2, and 11 and above
			// uses 1. A freespin section with spins left overrides the level.
			if (record.nextRecord.freespinTimes > 0 && slot.GetSection().isFreespin)
			{
				weightEasy = slot.GetSection().wheels.weightRatioFreespin;
			}
			else
			{
				if (playerLevel < 6)
				{
					weightEasy = slot.GetSection().wheels.weightRatio3;
				}
				else if (playerLevel >= 6 && playerLevel < 11)
				{
					weightEasy = slot.GetSection().wheels.weightRatio2;
				}
				else if (playerLevel >= 11)
				{
					weightEasy = slot.GetSection().wheels.weightRatio1;
				}
			}
			ret = Util.GetSpinResultByWeight(weightEasy);
			// Outside a freespin section with spins left, the mode drawn on the previous spin
			// replaces the fresh draw.
			if (record.nextRecord.freespinTimes > 0 && !slot.GetSection().isFreespin)
			{
				ret = record.generateRecord.ret;
			}

			record.generateRecord.ret = ret;
			for (int i = 0; i < slot.GetSection().wheelNum; i++)
			{
				Wheel wheel = slot.GetSection().wheels.wheelList[i];
				// Bonus wheels add no entry, so with a bonus wheel present randomList is shorter
				// than wheelNum and later entries shift down one place.
				if (wheel.wheelType == WheelType.BONUS)
				{
					continue;
				}
				List<int> weight = null;
				if (record.nextRecord.freespinTimes > 0 && slot.GetSection().isFreespin)
				{
					weight = wheel.weightFreespin;
				}
				else
				{
					if (playerLevel < 6)
					{
						weight = wheel.weightPlan3;
					}
					else if (playerLevel >= 6 && playerLevel < 11)
					{
						weight = wheel.weightPlan2;
					}
					else if (playerLevel >= 11)
					{
						weight = wheel.weightPlan1;
					}
				}
				if (ret == 0)
				{
					int result = Util.GetSpinResultByWeight(wheel.weightBase);
					record.generateRecord.randomList.Add(result);
				}
				else
				{
					int result = Util.GetSpinResultByWeight(weight);
					record.generateRecord.randomList.Add(result);
				}
			}
			return record;
		}
	}
}
