/*
 * Shifts each wheel's stop one step toward a neighbouring symbol that may move onto it, then
 * stores the result as originList. The previous strip position is tried first and wins when its
 * symbol moves UP or ALL. Otherwise the next position is taken when its symbol moves DOWN or ALL;
 * if neither applies, the stop stays.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Slots
{
	public class GenMoveRealizer : IGenerator
	{
		/// <summary>
		/// 百变小金刚实现继承的结果
		/// </summary>
		public GenMoveRealizer()
		{
		}

		public Record Generate(Record record,SlotMachine slot)
		{
			List<Symbol> symbols = slot.GetSection().symbols;
			int[] arrayResult = new int[slot.GetSection().wheelNum];
			for (int i = 0;i< slot.GetSection().wheelNum;i++)
			{
				var list = slot.GetSection().wheels.wheelList[i].symbolList;
				int sibling = record.generateRecord.randomList[i] - 1;
				// Wraps to the end of the strip; for example, stop 0 on a 20-symbol strip checks
				// position 19.
				if (sibling < 0)
				{
					sibling = list.Count + sibling;
				}
				Symbol symbol = symbols[list[sibling]];
				if(symbol.moveDirection == MoveDirection.UP || symbol.moveDirection == MoveDirection.ALL)
				{
					arrayResult[i] = sibling;
				}
				else
				{
					sibling = record.generateRecord.randomList[i] + 1;
					// A position past the last one wraps to 0.
					if (sibling == list.Count)
					{
						sibling = 0;
					}
					symbol = symbols[list[sibling]];
					if (symbol.moveDirection == MoveDirection.DOWN || symbol.moveDirection == MoveDirection.ALL)
					{
						arrayResult[i] = sibling;
					}
					else
					{
						arrayResult[i] = record.generateRecord.randomList[i];
					}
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
