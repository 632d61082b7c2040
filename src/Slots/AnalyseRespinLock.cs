/*
 * Releases held wheels once a respin pays: if the previous record carried locks and this spin's
 * totalBetPays is positive, both lock lists in the analysis are emptied.
 */
using Data;

namespace Slots
{
    public class AnalyseRespinLock : AnalyseBase
    {
        public AnalyseRespinLock()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            record = base.Analyse(record, slot);

            if(record.nextRecord.lockIdList.Count > 0 && record.analyseRecord.totalBetPays > 0)
            {
                record.analyseRecord.lockIdList.Clear();
                record.analyseRecord.lockValList.Clear();
            }

            return record;
        }
    }
}
