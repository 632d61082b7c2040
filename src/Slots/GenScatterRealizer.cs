/*
 * Moves a wheel's stop when a replaceable symbol sits next to it or on it. The previous position
 * is tried first, then the next, then the stop itself. For each replaceable symbol, a weighted
 * draw picks a replacement id from its list, and the first id found on the strip sets the stop to
 * that id's first position. Wheels with no successful replacement keep their stop, and the result
 * is stored in originList.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using LuaFramework;

namespace Slots
{
	public class GenScatterRealizer : IGenerator
	{
		public GenScatterRealizer()
		{
		}

		/// <summary>
		/// 实现spin出来的替换功能
		/// </summary>
		public Record Generate(Record record, SlotMachine slot)
		{
			int[] arrayResult = new int[record.generateRecord.randomList.Count];
			for (int i = 0; i < record.generateRecord.randomList.Count; i++)
			{
				var list = slot.GetSection().wheels.wheelList[i].symbolList;
				int sibling = record.generateRecord.randomList[i] - 1;
				// When checking the previous symbol, position 0 wraps to the last strip position.
				if (sibling == -1)
				{
					sibling = list.Count - 1;
				}
				Symbol symbol = slot.GetSection().symbols[list[sibling]];
				if (symbol.isReplace)
				{
					int id = Util.GetSpinResultByWeight(symbol.replaceList.spinRate);
					if (id != -1)
					{
						int index = list.IndexOf(symbol.replaceList.spinList[id]);
						if (index != -1)
						{
							arrayResult[i] = index;
							// continue skips the remaining checks, so a replacement found at an
							// earlier position takes priority.
							continue;
						}
					}
				}

				sibling = record.generateRecord.randomList[i] + 1;
				if (sibling == list.Count)
				{
					sibling = 0;
				}
				symbol = slot.GetSection().symbols[list[sibling]];
				if (symbol.isReplace)
				{
					// Each candidate gets its own draw. A draw of -1, or an id missing from the
					// strip, falls through to the next check.
					int id = Util.GetSpinResultByWeight(symbol.replaceList.spinRate);
					if (id != -1)
					{
						int index = list.IndexOf(symbol.replaceList.spinList[id]);
						if (index != -1)
						{
							arrayResult[i] = index;
							continue;
						}
					}
				}

				symbol = slot.GetSection().symbols[list[record.generateRecord.randomList[i]]];
				if (symbol.isReplace)
				{
					int id = Util.GetSpinResultByWeight(symbol.replaceList.spinRate);
					if (id != -1)
					{
						int index = list.IndexOf(symbol.replaceList.spinList[id]);
						if (index != -1)
						{
							arrayResult[i] = index;
							continue;
						}
					}
				}
				arrayResult[i] = record.generateRecord.randomList[i];
			}
			List<int> li = new List<int>();
			for (int i = 0; i < arrayResult.Length; i++)
			{
				li.Add(arrayResult[i]);
			}
			record.generateRecord.originList = li;
			record.generateRecord.offsetType = slot.GetSection().offsetType;
			return record;
		}
	}
}
