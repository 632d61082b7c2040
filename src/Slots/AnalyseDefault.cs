/*
 * Scores each pay line against every paytable matcher and builds a fresh AnalyseRecord from the
 * lines that win. For each line, the base helpers give the symbol numbers and reel indices, each
 * matcher fills a PaytableResult, and one result is kept. A hit then adds a per-line share of its
 * pays to totalBetPays and copies bonus, respin and lock details into the record.
 */
using System.Collections.Generic;
using Data;

namespace Slots
{
    public class AnalyseDefault : AnalyseBase
    {
        public AnalyseDefault()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            // Sets mSection and builds paytableList for use below. The record's analyseRecord is
            // then replaced, so anything an earlier analyzer stored in it is dropped.
            record = base.Analyse(record, slot);

            // 创建一个新的分析记录类
            record.analyseRecord = new AnalyseRecord();

            // 统计哪条线命中
            foreach (PayLine line in mSection.payLines)
            {
				List<int> ret = GetSymbolResultByLine(line, record.generateRecord.originList);
				List<int> index = GetSymbolIndexByLine(line, record.generateRecord.originList);

                // 初始化赔率信息
                PaytableResult paytableResult = new PaytableResult();
                // Starting at -1 lets any matched result with non-negative pays replace it.
                paytableResult.pays = -1;

                // 是否是全wild
                bool allWildHit = false;

                // 计算赔率
                foreach (PaytableBase paytableClass in paytableList)
                {
                    PaytableResult newPaytableResult = new PaytableResult();

                    // 计算赔率
                    paytableClass.ComparePaytableResult(ref newPaytableResult, ret, index, mSection.symbols, payLv);

                    if (newPaytableResult.isMatch)
                    {
                        // Pure-wild matches take priority: the first one is always kept, and later
                        // ones replace it only if they pay more. Once a pure-wild result is held,
                        // non-pure-wild results are ignored; otherwise the highest pays wins, and
                        // ties keep the earlier matcher.
                        if (newPaytableResult.isPureWild)
                        {
                            if (!allWildHit)
                            {
                                paytableResult = newPaytableResult;
                                allWildHit = newPaytableResult.isPureWild;
                            }
                            // 如果是全WILD 则选择最大的赔率
                            else if (newPaytableResult.pays > paytableResult.pays)
                            {
                                paytableResult = newPaytableResult;
                            }
                            allWildHit = newPaytableResult.isPureWild;
                        }
                        else if (!allWildHit)
                        {
                            if (newPaytableResult.pays > paytableResult.pays)
                            {
                                paytableResult = newPaytableResult;
                            }
                        }
                    }
                }

                // 检查是否有中奖
                if (paytableResult.isMatch)
                {
                    HitInfo hitInfo = new HitInfo();
                    hitInfo.hitLine = line;
                    hitInfo.paytable = paytableResult.paytable;
                    // Pays are split across the pay lines, so a paytable pays of 100 on a 20-line
                    // section adds 5 for this line.
                    hitInfo.pays = paytableResult.pays / mSection.payLines.Count;

                    hitInfo.realResult = index;
                    hitInfo.flashIcons = paytableResult.flashIcons;
                    hitInfo.isPaytable = paytableResult.isPaytable;
                    // 累计总奖励
                    record.analyseRecord.totalBetPays += hitInfo.pays;
                    record.analyseRecord.hitInfoList.Add(hitInfo);

                    // 计算是否有名贵奖励
                    record.analyseRecord.isPaytable = paytableResult.isPaytable;
                    record.analyseRecord.isMatch = true;
                    if (paytableResult.respin > 0)
                    {
                        record.analyseRecord.freespinTimes = paytableResult.respin;
                        record.analyseRecord.isRespinWin = paytableResult.isRespinWin;
                    }

                    if (paytableResult.isBonus)
                    {
                        record.analyseRecord.isBonus = paytableResult.isBonus;
                        record.analyseRecord.bonusType = paytableResult.bonusType;
                    }

                    // Cleared on every hit, so only the last hit line's locks survive. Each lock
                    // is a wheel index stored with its current reel position; locks [0,2] with
                    // originList [4,9,7] give lockValList [4,7].
                    record.analyseRecord.lockIdList.Clear();
                    record.analyseRecord.lockValList.Clear();
                    if(paytableResult.locks.Count > 0)
                    {
                        record.analyseRecord.lockIdList.AddRange(paytableResult.locks);
                        foreach (int e in paytableResult.locks)
                        {
                            record.analyseRecord.lockValList.Add(record.generateRecord.originList[e]);
                        }
                    }                 
                }
            }

            return record;
        }
    }
}
