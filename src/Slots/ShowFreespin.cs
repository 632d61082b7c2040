/*
 * Maintains the freespin counter. The current round shows the count and respin flag carried into
 * this spin. The next round's count is then decremented or refilled from the analysis, depending
 * on the section type and the outcome.
 */
using Data;
using UnityEngine;

namespace Slots
{
	public class ShowFreespin : ShowBase
	{
		public ShowFreespin()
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
			record.currRecord.isRespinWin = record.nextRecord.isRespinWin;
			if (record.nextRecord.freespinTimes > 0)
			{
				// Any count of 0 or below is shown as 0.
				record.currRecord.freespinTimes = record.nextRecord.freespinTimes;
			}
			else
			{
				record.currRecord.freespinTimes = 0;
			}
		}

		protected override void CalculateNextRonud(ref Record record, SlotMachine slot)
		{
			base.CalculateNextRonud(ref record, slot);
			if (slot.GetSection().isFreespin)
			{
				// In a freespin section, a paytable hit spends one spin and adds any newly awarded
				// ones; for example, 3 left with 5 awarded becomes 7.
				if (record.analyseRecord.isPaytable)
				{
					if (record.nextRecord.freespinTimes > 0)
					{
						record.nextRecord.freespinTimes--;
					}
					if (record.analyseRecord.freespinTimes > 0)
					{
						record.nextRecord.freespinTimes += record.analyseRecord.freespinTimes;
					}
				}
				else
				{
					// Without a hit, an award starts a new run only when no spins are left.
					if (record.nextRecord.freespinTimes > 0)
					{
						record.nextRecord.freespinTimes--;
					}
					else
					{
						if (record.analyseRecord.freespinTimes > 0)
						{
							record.nextRecord.freespinTimes = record.analyseRecord.freespinTimes;
						}
					}
				}
			}
			else
			{
				// In respin-win mode, a spin is spent only when this spin paid; for example, 3
				// left with no pay stays at 3.
				if (record.currRecord.isRespinWin)
				{
					if (record.nextRecord.freespinTimes > 0)
					{
						if (record.currRecord.totalPays > 0)
						{
							record.nextRecord.freespinTimes--;
						}
					}
					else
					{
						if (record.analyseRecord.freespinTimes > 0)
						{
							record.nextRecord.freespinTimes = record.analyseRecord.freespinTimes;
						}
					}
				}
				else
				{
					if (record.nextRecord.freespinTimes > 0)
					{
						record.nextRecord.freespinTimes--;
					}
					else
					{
						// Assigned even when the analysis awards 0.
						record.nextRecord.freespinTimes = record.analyseRecord.freespinTimes;
					}
				}
			}
		}
	}
}
