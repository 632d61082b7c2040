/*
 * Resolves the bonus wheel for each wheel the section marks as BONUS. It picks a weight table by
 * whether the spin already paid, by generateRecord.ret and by player level, then draws a reel
 * index from that table. The chosen symbol's multiplier and bonus type are copied into the
 * analysis record. The drawn index is also appended to flashList, randomList and originList, so
 * each of those lists grows by one entry per bonus wheel.
 */
using System.Collections.Generic;
using Data;
using LuaFramework;

namespace Slots
{
    public class AnalyseBonus : AnalyseBase
    {
        public AnalyseBonus()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            // The base call only caches the section and paytables; the record comes back
            // unchanged.
            record = base.Analyse(record, slot);
            
            int wheelCount = slot.GetSection().wheels.wheelList.Count;
            for (int i = 0; i < wheelCount; ++i)
            {
                Wheel wheel = slot.GetSection().wheels.wheelList[i];
                if (wheel.wheelType == WheelType.BONUS)
                {
                    List<int> weightResult = null;

                    // 计算区
                    if (record.analyseRecord.totalBetPays > 0)
                    {
                        // Reached only when an earlier step left a positive totalBetPays; zero or
                        // less takes the fail table and clears isBonus.
                        record.analyseRecord.isBonus = true;

                        if (record.generateRecord.ret == 0)
                        {
                            weightResult = wheel.weightBase;
                        }
                        else
                        {
                            // Below level 6 uses weightPlan3, levels 6 to 10 use weightPlan2, and
                            // level 11 and up use weightPlan1. A level-8 player therefore draws
                            // from weightPlan2, and every level lands in one branch.
                            int playerLevel = PlayerInfoManager.Instance.PlayerInfo.Level;
                            if (playerLevel < 6)
                            {
                                weightResult = wheel.weightPlan3;
                            }
                            else if (playerLevel >= 6 && playerLevel < 11)
                            {
                                weightResult = wheel.weightPlan2;
                            }
                            else if (playerLevel >= 11)
                            {
                                weightResult = wheel.weightPlan1;
                            }
                        }
                    }
                    else
                    {
                        record.analyseRecord.isBonus = false;
                        weightResult = wheel.weightFail;
                    }

                    // 计算结果列表
                    int index = Util.GetSpinResultByWeight(weightResult);

                    // 查看图标码
                    int symbolNum = wheel.symbolList[index];

                    // 翻拍分析
                    Symbol symbol = slot.GetSection().symbols[symbolNum];
                    // With several BONUS wheels, each one overwrites bonusBet and bonusType, so
                    // the last wheel's values remain.
                    record.analyseRecord.bonusBet = symbol.multiplier;
                    record.analyseRecord.bonusType = symbol.bonusType;

                    // 闪烁列表
                    record.analyseRecord.flashList.Add(index);
                    

                    record.generateRecord.randomList.Add(index);
                    record.generateRecord.originList.Add(index);
                }
            }

            return record;
        }
    }
}
