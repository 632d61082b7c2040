/*
 * Computes an offset for each wheel from the symbol ids 1, 2 and 3 around its stop, then writes
 * stop plus offset, wrapped once around the strip, to originList. The checks run in a fixed
 * priority. A previous-position id 3 gives -2 and id 2 gives -1. Failing that, a current id 3
 * gives -1 and id 1 gives +1. Failing that, a next id 1 gives +2 and id 2 gives +1. Otherwise the
 * offset stays 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Slots
{
	public class GenMultiMoveRealizer : IGenerator
	{
		/// <summary>
		/// 探宝小金刚实现继承的结果  万能小美  探宝
		/// </summary>
		public GenMultiMoveRealizer()
		{
		}

		public Record Generate(Record record, SlotMachine slot)
		{
			List<Symbol> symbols = slot.GetSection().symbols;
			// Sized from randomList rather than wheelNum, so each generated stop gets exactly one
			// entry.
			int[] arrayResult = new int[record.generateRecord.randomList.Count];
			for (int i = 0; i < record.generateRecord.randomList.Count; i++)
			{
				var list = slot.GetSection().wheels.wheelList[i].symbolList;
				int sibling = record.generateRecord.randomList[i] - 1;
				if (sibling == -1)
				{
					sibling = list.Count - 1;
				}
				Symbol symbol = symbols[list[sibling]];
				if (symbol.id == 3)
				{
					arrayResult[i] = -2;
				}
				else if (symbol.id == 2)
				{
					arrayResult[i] = -1;
				}
				else
				{
					sibling = record.generateRecord.randomList[i];
					symbol = symbols[list[sibling]];
					if (symbol.id == 3)
					{
						arrayResult[i] = -1;
					}
					else if (symbol.id == 1)
					{
						arrayResult[i] = 1;
					}
					else
					{
						sibling = record.generateRecord.randomList[i] + 1;
						if (sibling == list.Count)
						{
							sibling = 0;
						}
						symbol = symbols[list[sibling]];
						if (symbol.id == 1)
						{
							arrayResult[i] = 2;
						}
						else if (symbol.id == 2)
						{
							arrayResult[i] = 1;
						}
					}
				}
			}
			List<int> li = new List<int>();
			for (int i = 0; i < arrayResult.Length; i++)
			{
				List<int> listExist = slot.GetSection().wheels.wheelList[i].symbolList;
				// Examples on 20 symbols: stop 0 with offset -2 gives -2, which wraps to 18; stop
				// 19 with +2 gives 21, which wraps to 1.
				int index = arrayResult[i] + record.generateRecord.randomList[i];
				if (index < 0)
				{
					index = listExist.Count + index;
				}
				else if (index > listExist.Count - 1)
				{
					index = index - listExist.Count;
				}
				li.Add(index);
			}
			record.generateRecord.originList = li;
			record.generateRecord.offsetType = slot.GetSection().offsetType;
			return record;
		}
	}
}
