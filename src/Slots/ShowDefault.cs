/*
 * Result step that uses ShowBase unchanged: each override only forwards to the base, and Shower
 * runs the same base sequence.
 */
using Data;
using UnityEngine;

namespace Slots
{
	public class ShowDefault : ShowBase
	{
		public ShowDefault()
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
		}

		protected override void CalculateNextRonud(ref Record record, SlotMachine slot)
		{
			base.CalculateNextRonud(ref record, slot);
		}
	}
}
