/*
 * Lock result step like ShowLock, but without the respin flag. It drops the carried locks when
 * they cover all wheels but one.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Slots
{
    public class ShowSideLock : ShowBase
    {
        public ShowSideLock()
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
            // Copies entries, so currRecord keeps its own lists separate from nextRecord.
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
            // Any lock reported by analysis replaces the carried set; no reported locks clears it.
            if (record.analyseRecord.lockIdList.Count > 0)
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
            // Example with 5 wheels: 4 locks are dropped, while 5 are kept, since only wheelNum -
            // 1 is tested.
            if (record.nextRecord.lockIdList.Count == slot.GetSection().wheelNum - 1)
            {
                record.nextRecord.lockIdList.Clear();
                record.nextRecord.lockValList.Clear();
            }
        }
    }
}
