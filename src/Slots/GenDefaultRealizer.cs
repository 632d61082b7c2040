/*
 * Turns generated stops into the shown layout. For each wheel, a replaceable symbol at the stop
 * may be swapped for another symbol by a weighted draw over its replace list, and the stop moves
 * to that symbol's first strip position. The result is stored in originList together with the
 * section's offset type.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using LuaFramework;

namespace Slots
{
	public class GenDefaultRealizer : IGenerator
	{
		/// <summary>
		/// 实现继承的结果  
		/// </summary>
		public GenDefaultRealizer()
		{
		}

		public Record Generate(Record record, SlotMachine slot)
		{
			int[] arrayResult = new int[slot.GetSection().wheelNum];
			for (int i = 0; i < slot.GetSection().wheelNum; i++)
			{
				var list = slot.GetSection().wheels.wheelList[i].symbolList;
				// The strip stores symbol ids that index the section's symbols list directly.
				Symbol symbol = slot.GetSection().symbols[list[record.generateRecord.randomList[i]]];
				if (symbol.isReplace)
				{
					int replaceIndex = Util.GetSpinResultByWeight(symbol.replaceList.spinRate);
					// A draw of -1, or a replacement id missing from the strip, keeps the original
					// stop.
					if (replaceIndex != -1)
					{
						int index = list.IndexOf(symbol.replaceList.spinList[replaceIndex]);
						if (index != -1)
						{
							arrayResult[i] = index;
						}
						else
						{
							arrayResult[i] = record.generateRecord.randomList[i];
						}
					}
					else
					{
						arrayResult[i] = record.generateRecord.randomList[i];
					}
				}
				else
				{
					arrayResult[i] = record.generateRecord.randomList[i];
				}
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
