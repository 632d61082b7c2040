/*
 * Locks every wheel whose symbol at its current reel position is WILD, but only when nextRecord
 * shows more than one free spin left. Each hit appends the wheel number and its reel position to
 * the lock lists without clearing what is already there.
 */
using LuaFramework;
using Data;
using UnityEngine;

namespace Slots
{
    public class AnalyseFreeLockWild : AnalyseBase
    {
        public AnalyseFreeLockWild()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            record = base.Analyse(record, slot);

            // 分析下一次的免费次数
            if (record.nextRecord.freespinTimes > 1)
            {
                for (int i = 0; i < record.generateRecord.originList.Count; i++)
                {
                    int index = record.generateRecord.originList[i];
                    // originList holds zero-based reel positions, so it indexes symbolList
                    // directly.
                    int result = mSection.wheels.wheelList[i].symbolList[index];

                    Symbol symbol = mSection.symbols[result];

                    if (symbol.symbolType == SymbolType.WILD)
                    {
                        // 锁定的轮子编号
                        record.analyseRecord.lockIdList.Add(i);
                        record.analyseRecord.lockValList.Add(index);
                    }
                }
            }

            return record;
        }
    }
}
