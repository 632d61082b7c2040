/*
 * During freespins, moves wheel 1 to the next symbol in the section's modifyList, counted from the
 * symbol that wheel showed on the last spin. This overwrites the stop generated for that wheel.
 */
using UnityEngine;
using Data;

namespace Slots
{
	public class GenDefaultModifier : IGenerator
	{
		public GenDefaultModifier()
		{
		}

		/// <summary>
		/// 生成修改器的轮盘结果
		/// </summary>
		/// <param name="record"></param>
		/// <param name="slot"></param>
		/// <returns></returns>
		public Record Generate(Record record, SlotMachine slot)
		{
			if (record.nextRecord.freespinTimes > 0)
			{
				//替换轮子
				ReplaceWheelById(ref record, slot.GetSection(), 1);  // 目前仅针对1轴
			}

			return record;
		}

		/// <summary>
		/// 根据轴的id把轴上的所有新小美转为下一个大一级小美
		/// </summary>
		/// <param name="record"></param>
		/// <param name="section"></param>
		/// <param name="wheelId"></param>
		private void ReplaceWheelById(ref Record record, Section section, int wheelId)
		{
			if (section.modifyList.Count > 0)
			{
				// Reads the stop shown on the previous spin, which ShowBase stores in
				// lastRecord.originList.
				int oldIndex = record.lastRecord.originList[wheelId];

				int oldItemId = section.wheels.wheelList[wheelId].symbolList[oldIndex];
				if (section.modifyList.Contains(oldItemId))
				{
					int oldListIndex = section.modifyList.IndexOf(oldItemId);
					// Example with modifyList [7, 8, 9]: a last shown 8 moves the stop to the
					// first strip position of 9. A last shown 9 is at the end of the list, so
					// nothing changes.
					if (oldListIndex < section.modifyList.Count - 1 && oldListIndex != -1)
					{
						int newItemId = section.modifyList[oldListIndex + 1];
						int newIndex = section.wheels.wheelList[wheelId].symbolList.IndexOf(newItemId);
						if (newIndex != -1)
						{
							record.generateRecord.randomList[wheelId] = newIndex;
						}
					}
				}
				else
				{
					// A previous symbol outside modifyList restarts the sequence at its first
					// entry.
					int newItemId = section.modifyList[0];
					int newIndex = section.wheels.wheelList[wheelId].symbolList.IndexOf(newItemId);
					if (newIndex != -1)
					{
						record.generateRecord.randomList[wheelId] = newIndex;
					}
				}
			}

		}
	}
}
