/*
 * Forces a winning free-spin layout. When freespins are newly awarded, it draws a future
 * remaining-spin count at which to deliver a win. On that spin it builds stop positions that put a
 * randomly chosen freespin paytable's symbols on a randomly chosen payline. It then sets
 * generateRecord.isFreespin, so GenDefaultGenerator and GenInvalidGenerator leave randomList as
 * built here.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;

namespace Slots
{
	public class GenDefaultFreespin : IGenerator
	{
		/// <summary>
		/// 生成免费游戏的轮盘结果
		/// </summary>
		public GenDefaultFreespin()
		{
		}

		public Record Generate(Record record,SlotMachine slot)
		{
			// Cleared on every call so that the flag reports only a layout built on this spin.
			record.generateRecord.isFreespin = false;
			if (slot.GetSection().freespinPaytable != null)
			{
				// The next count exceeding the current one means freespins were just awarded.
				// Random.Range with ints excludes the maximum, so 5 awarded spins give an index
				// from 0 to 4.
				if (record.nextRecord.freespinTimes > record.currRecord.freespinTimes)
				{
					record.generateRecord.freespinIdx = Random.Range(0, record.nextRecord.freespinTimes);
					record.generateRecord.isGiveFreespin = true;
				}
				// If no freespins are left, or the gate already records freespin coins, any
				// planned win is cancelled.
				if (record.nextRecord.freespinTimes == 0 || PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins > 0)
				{
					record.generateRecord.freespinIdx = 0;
					record.generateRecord.isGiveFreespin = false;
				}
				// Fires on the spin whose remaining count equals the drawn index; for example,
				// index 2 fires when the count reaches 2.
				if (record.nextRecord.freespinTimes == record.generateRecord.freespinIdx && record.generateRecord.isGiveFreespin)
				{
					//生成免费游戏的轮盘结果
					int idx = Random.Range(0,slot.GetSection().freespinPaytable.Count);
					int id = slot.GetSection().freespinPaytable[idx];
					PayTable pt = null;
					foreach (PayTable t in slot.GetSection().paytables)
					{
						if (t.id == id)
						{
							pt = t;
							break;
						}
					}
					List<int> list = new List<int>();
					list.Clear();
					// Builds a target symbol id per wheel. ORDER uses the paytable's list as is,
					// UNORDER and ORDERLINE pick a random listed symbol for each wheel, and
					// CONTAIN uses the list and pads the remaining wheels with id 0.
					if (pt.compareType == CompareType.ORDER)
					{
						list.AddRange(pt.symbolList);
					}
					else if (pt.compareType == CompareType.UNORDER || pt.compareType == CompareType.ORDERLINE)
					{
						for (int i = 0; i < slot.GetSection().wheelNum; i++)
						{
							list.Add(pt.symbolList[Random.Range(0, pt.symbolList.Count)]);
						}
					}
					else if (pt.compareType == CompareType.CONTAIN)
					{
						for (int i = 0; i < slot.GetSection().wheelNum; i++)
						{
							if (i < pt.symbolList.Count)
							{
								list.Add(pt.symbolList[i]);
							}
							else
							{
								list.Add(0);
							}
						}
					}
					// Converts each id to its first position on that wheel's strip, falling back
					// to position 1 when the id is absent.
					List<int> result = new List<int>();
					for (int i = 0; i < list.Count; i++)
					{
						List<int> listExist = slot.GetSection().wheels.wheelList[i].symbolList;
						int index = listExist.IndexOf(list[i]);
						if (index != -1)
						{
							result.Add(index);
						}
						else
						{
							result.Add(1);
						}
					}
					List<PayLine> listLines = slot.GetSection().payLines;
					int rndLine = Random.Range(0, listLines.Count);
					PayLine line = listLines[rndLine];
					List<int> wheelResult = new List<int>();
					// Shifts each stop by cells[i]-1 so the target symbol sits on the chosen
					// line's row; for example, cell 3 over position 5 gives stop 7. Negative
					// results wrap by adding the strip length.
					for (int i =0;i< result.Count;i++)
					{
						int index = result[i] + line.cells[i]-1;
						if (index < 0)
						{
							index = slot.GetSection().wheels.wheelList[i].symbolList.Count + index;
							wheelResult.Add(index);
						}
						else if (index >= slot.GetSection().wheels.wheelList[i].symbolList.Count - 1)
						{
							index = index - slot.GetSection().wheels.wheelList[i].symbolList.Count + 1;
							wheelResult.Add(index);
						}
						else
						{
							wheelResult.Add(index);
						}
					}
					record.generateRecord.isFreespin = true;
					record.generateRecord.randomList = wheelResult;
				}
			}
			return record;
		}
	}
}
