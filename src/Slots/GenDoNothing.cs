/*
 * Generator step that returns the record unchanged, for sections needing no processing at that
 * stage.
 */
using UnityEngine;
using Data;

namespace Slots
{
    public class GenDoNothing : IGenerator
    {
        /// <summary>
        /// 什么都不做
        /// </summary>
        public GenDoNothing()
        {
        }
        public Record Generate(Record record,SlotMachine slot)
        {
            return record;
        }
    }
}
