/*
 * Lock result step for freespins. The current round shows the locks carried in nextRecord. Locks
 * found by analysis are carried to the next round only while freespins remain. Lists are copied
 * entry by entry, so currRecord and nextRecord keep separate list objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Slots
{
	public class ShowFreeLock : ShowBase
	{
		public ShowFreeLock()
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
			if (record.nextRecord.lockIdList.Count > 0)
			{
				record.currRecord.lockIdList.Clear();
				record.currRecord.lockValList.Clear();
				record.currRecord.lockIdList.AddRange(record.nextRecord.lockIdList);
				record.currRecord.lockValList.AddRange(record.nextRecord.lockValList);
			}
			else
			{
				record.currRecord.lockIdList.Clear();
				record.currRecord.lockValList.Clear();
			}
		}

		protected override void CalculateNextRonud(ref Record record, SlotMachine slot)
		{
			base.CalculateNextRonud(ref record, slot);
			// freespinTimes is read as it stands at this point; this class does not change it.
			if (record.analyseRecord.lockIdList.Count > 0 && record.nextRecord.freespinTimes > 0)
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
			// When every wheel would be locked, for example 5 of 5, the carried locks are dropped.
			if (record.nextRecord.lockIdList.Count == slot.GetSection().wheelNum)
			{
				record.nextRecord.lockIdList.Clear();
				record.nextRecord.lockValList.Clear();
			}
		}
	}
}
