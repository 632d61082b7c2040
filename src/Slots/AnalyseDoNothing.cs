/*
 * Leaves the record untouched, without caching the section or building paytables.
 */
using Data;

namespace Slots
{
    public class AnalyseDoNothing : AnalyseBase
    {
        public AnalyseDoNothing()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            return record;
        }
    }
}
