/*
 * Lock result step in which locks carry forward only while analysis reports more of them than are
 * already held. The current round always shows the carried locks.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Slots
{
	public class ShowMultiLock : ShowBase
	{
		public ShowMultiLock()
		{
		}

		public new Record Shower(Record record, SlotMachine slot)
		{
			record = base.Shower(record, slot);
			return record;
		}

		protected override void CalculateBase(ref Record record, SlotMachine slot)
		{
			base.CalculateBase(ref record, slot);
		}

		protected override void CalculateCurrRound(ref Record record, SlotMachine slot)
		{
			base.CalculateCurrRound(ref record, slot);
			record.currRecord.lockIdList.Clear();
			record.currRecord.lockValList.Clear();
			if (record.nextRecord.lockIdList.Count > 0)
			{
				record.currRecord.lockIdList.AddRange(record.nextRecord.lockIdList);
				record.currRecord.lockValList.AddRange(record.nextRecord.lockValList);
			}
		}

		protected override void CalculateNextRonud(ref Record record, SlotMachine slot)
		{
			base.CalculateNextRonud(ref record, slot);
			// Example: holding 2 locks, an analysis with 3 replaces them, while an analysis with 2
			// or fewer clears them.
			if (record.analyseRecord.lockIdList.Count > record.nextRecord.lockIdList.Count)
			{
				record.nextRecord.lockIdList.Clear();
				record.nextRecord.lockValList.Clear();
				record.nextRecord.lockIdList.AddRange(record.analyseRecord.lockIdList);
				record.nextRecord.lockValList.AddRange(record.analyseRecord.lockValList);
			}
			else
			{
				record.nextRecord.lockIdList.Clear();
				record.nextRecord.lockValList.Clear();
			}
			// Locks covering every wheel are dropped.
			if (record.nextRecord.lockIdList.Count == slot.GetSection().wheelNum)
			{
				record.nextRecord.lockIdList.Clear();
				record.nextRecord.lockValList.Clear();
			}
		}
	}
}
