/*
 * Chooses wheels to hold for the next free spin. When more than one free spin remains, a wheel is
 * locked if the symbols at its reel position and at the positions just before and after are all
 * WILD. Each locked wheel's number and reel position are appended to the lock lists, which are not
 * cleared first.
 */
using System;
using LuaFramework;
using Data;
using UnityEngine;


namespace Slots
{
    public class AnalyseFreeLockMidWild : AnalyseBase
    {
        public AnalyseFreeLockMidWild()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            record = base.Analyse(record, slot);

            // 分析下一次的免费次数
            if (record.nextRecord.freespinTimes > 1)
            {
                // originList[i] is used directly as a zero-based index into wheel i's symbolList.
                for (int i = 0; i < record.generateRecord.originList.Count; i++)
                {
                    int index = record.generateRecord.originList[i];

                    // 轮子的上一个位置, 向左移动
                    int lastIndex = index - 1;
                    // Neighbours wrap around the wheel: on a 20-symbol wheel, index 0 gives
                    // lastIndex 19, and index 19 gives nextIndex 0.
                    if(lastIndex < 0)
                    {
                        lastIndex += mSection.wheels.wheelList[i].symbolList.Count;
                    }

                    // 轮子的下一个位置, 向右移动
                    int nextIndex = index + 1;
                    if(nextIndex >= mSection.wheels.wheelList[i].symbolList.Count)
                    {
                        nextIndex -= mSection.wheels.wheelList[i].symbolList.Count;
                    }
                    
                    int result = mSection.wheels.wheelList[i].symbolList[index];
                    int lastResult = mSection.wheels.wheelList[i].symbolList[lastIndex];
                    int nextResult = mSection.wheels.wheelList[i].symbolList[nextIndex];

                    Symbol symbol = mSection.symbols[result];

                    if (symbol.symbolType == SymbolType.WILD && mSection.symbols[lastResult].symbolType == SymbolType.WILD && mSection.symbols[nextResult].symbolType == SymbolType.WILD)
                    {
                        // 锁定的轮子编号
                        record.analyseRecord.lockIdList.Add(i);
                        // Stores the reel position, not the symbol number, alongside the wheel
                        // index.
                        record.analyseRecord.lockValList.Add(index);
                    }
                }
            }

            return record;
        }
    }
}
