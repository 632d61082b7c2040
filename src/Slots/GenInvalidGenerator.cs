/*
 * Marks a generated spin as invalid when its layout would pay on a paytable listed in the
 * section's withoutTable, or when its stops match one of the section's withoutTables results. Each
 * payline is read off originList as strip positions and symbol ids. These are checked with the
 * comparer that matches each listed paytable's compare type. The step only ever sets isInvalid to
 * true, and it skips layouts chosen by earlier steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using LuaFramework;

namespace Slots
{
	public class GenInvalidGenerator : IGenerator
	{
		/// <summary>
		/// 生成无效轮盘结果
		/// </summary>
		public GenInvalidGenerator()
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
			List<int> without = slot.GetSection().withoutTable;
			// Checks run per payline; a single paying match on any line is enough to mark the
			// spin.
			foreach (PayLine line in slot.GetSection().payLines)
			{
				List<int> lineIdx = GetSymbolIndexByLine(line, record.generateRecord.originList, slot.GetSection());
				List<int> lineResult = GetSymbolResultByLine(line, record.generateRecord.originList, slot.GetSection());
				foreach (PayTable table in slot.GetSection().paytables)
				{
					if (without.Contains(table.id))
					{
						PaytableBase pl = null;
						switch (table.compareType)
						{
							case CompareType.ORDER:
								pl = new PaytableOrder(table);
								break;
							case CompareType.UNORDER:
								pl = new PaytableUnOrder(table);
								break;
							case CompareType.CONTAIN:
								pl = new PaytableContain(table);
								break;
							case CompareType.ORDERLINE:
								pl = new PaytableUnOrderLine(table);
								break;
							default:
								break;
						}
						PaytableResult paytableResult = new PaytableResult();
						pl.ComparePaytableResult(ref paytableResult, lineResult, lineIdx, slot.GetSection().symbols, 0);
						// A match that pays zero does not count.
						if (paytableResult.isMatch && paytableResult.pays >0)
						{
							record.generateRecord.isInvalid = true;
						}
					}
				}
				List<WithoutTable> withlooutTableList = slot.GetSection().withoutTables;
				for (int i = 0; i < withlooutTableList.Count; i++)
				{
					// This comparison uses the raw generated stops in randomList, not the realized
					// originList.
					if (Util.CompareTwoList(withlooutTableList[i].result, record.generateRecord.randomList))
					{
						record.generateRecord.isInvalid = true;
					}
				}
			}
			Debug.Log("GenInvalidGenerator:" + record.generateRecord.isInvalid);
			return record;
		}

		/// <summary>
		/// Returns the strip index under each cell of the line. Positions are 1-based: stop + cell
		/// is wrapped once into 1..Count, then reduced by 1. On 20 symbols, stop 19 with cell 2
		/// gives 21, which wraps to 1, so index 0. Stop 0 with cell 0 gives 0, which wraps to 20,
		/// so index 19. A cell of 1 therefore reads the stop itself.
		/// </summary>
		private List<int> GetSymbolIndexByLine(PayLine line, List<int> result, Section mSection)
		{
			if (line != null)
			{
				List<int> li = new List<int>();
				for (int i = 0; i < line.cells.Count; i++)
				{
					Wheel wheel = mSection.wheels.wheelList[i];
					int pos = result[i] + line.cells[i];
					if (pos < 1)
					{
						pos += wheel.symbolList.Count;
					}
					else if (pos > wheel.symbolList.Count)
					{
						pos -= wheel.symbolList.Count;
					}
					li.Add(pos - 1);
				}
				return li;
			}
			else
			{
				Debug.LogError("line error");
			}
			return null;
		}

		/// <summary>
		/// Uses the same position arithmetic as GetSymbolIndexByLine but returns the symbol ids
		/// found there. Both return null after logging when the line is null.
		/// </summary>
		private List<int> GetSymbolResultByLine(PayLine line, List<int> result, Section mSection)
		{
			if (line != null)
			{
				List<int> li = new List<int>();
				for (int i = 0; i < line.cells.Count; i++)
				{
					Wheel wheel = mSection.wheels.wheelList[i];
					int pos = result[i] + line.cells[i];
					if (pos < 1)
					{
						pos += wheel.symbolList.Count;
					}
					else if (pos > wheel.symbolList.Count)
					{
						pos -= wheel.symbolList.Count;
					}
					li.Add(wheel.symbolList[pos - 1]);
				}
				return li;
			}
			else
			{
				Debug.LogError("line error");
			}
			return null;
		}
	}
}
