/*
 * Can force a spin onto a preset result. Outside free spins, each configured requireWins entry
 * gets a weighted draw, and the first entry whose draw is not 0 supplies its spinList as the
 * spin's positions. Those positions are then shifted by the offsets of one randomly chosen pay
 * line, wrapped at the wheel ends, and stored back in randomList. When no entry is chosen,
 * randomList is left as it was and isChoose stays false.
 */
using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using UnityEngine;

namespace Slots
{
    public class GenDefaultChooser : IGenerator
    {
        public GenDefaultChooser()
        {
        }

        public Record Generate(Record record, SlotMachine slot)
        {
            // 默认不生成中奖线
            record.generateRecord.isChoose = false;

            // Skipped while nextRecord still has free spins, or when no requireWins are
            // configured.
            if (slot.GetSection().requireWins.Count > 0 && record.nextRecord.freespinTimes <= 0)
            {
                // 开始轮盘
                foreach(SpinRate sr in slot.GetSection().requireWins)
                {
                    int index = Util.GetSpinResultByWeight(sr.spinRate);
                    // A draw of 0 passes over this entry, and later entries still get their own
                    // draw.
                    if(index != 0)
                    {
                        record.generateRecord.isChoose = true;
                        // randomList points at the configured spinList here; a new list replaces
                        // it below, so spinList itself is only read.
                        record.generateRecord.randomList = sr.spinList;
                        break;
                    }
                }

                
                if (record.generateRecord.isChoose)
                {
                    List<PayLine> lines = slot.GetSection().payLines;
                    // The int overload excludes the upper bound, so the index stays within 0 to
                    // Count-1.
                    int lineIndex = UnityEngine.Random.Range(0, lines.Count);
                    PayLine payLine = lines[lineIndex];
                    // The loop runs wheelNum times, so spinList and the pay line's cells need at
                    // least wheelNum entries.
                    List<int> newRecordResult = new List<int>();

                    // 重新计算生成的数据
                    for (int i = 0; i < slot.GetSection().wheelNum; i++)
                    {
                        // 指定表现
                        int startPos = record.generateRecord.randomList[i] + payLine.cells[i] - 1;
                        
                        // 头部溢出
                        if (startPos < 0)
                        {
                            // A negative position wraps by the wheel length: spinList 0 with cell
                            // 0 gives -1, which becomes 19 on a 20-symbol wheel. spinList 5 with
                            // cell 2 gives 6 and is kept as is.
                            startPos = slot.GetSection().wheels.wheelList[i].symbolList.Count + startPos;
                            newRecordResult.Add(startPos);
                        }
                        else if (startPos >= slot.GetSection().wheels.wheelList[i].symbolList.Count - 1)
                        {
                            startPos = startPos - slot.GetSection().wheels.wheelList[i].symbolList.Count + 1;
                            newRecordResult.Add(startPos);
                        }
                        else
                        {
                            newRecordResult.Add(startPos);
                        }
                    }

                    record.generateRecord.randomList = newRecordResult;
                }
            }
            return record;
        }
    }
}
