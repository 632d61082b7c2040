/*
 * Counts scatter symbols in a three-row window on every wheel and turns the count into a reward.
 * It reads rows 0, 1 and 2 around each originList position the same way GetAllSymbolResult does,
 * and keeps one scatter reel index per wheel for flashing. It then applies the reward type of the
 * scatter found: a bet payout, a bonus flag or a number of free spins.
 */
using System.Collections.Generic;
using Data;

namespace Slots
{
    public class AnalyseScatter : AnalyseBase
    {
        public AnalyseScatter()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            record = base.Analyse(record, slot);

			List<List<int>> rets = new List<List<int>>();
			List<List<int>> indexs = new List<List<int>>();
			PayLine line = new PayLine();
			for(int i = 0; i < record.generateRecord.originList.Count; i++){
				line.cells.Add(0);
			}
			List<int> ret0 = GetSymbolResultByLine(line, record.generateRecord.originList);
			List<int> index0 = GetSymbolIndexByLine(line, record.generateRecord.originList);
			line = new PayLine();
			for(int i = 0; i < record.generateRecord.originList.Count; i++){
				line.cells.Add(1);
			}
			List<int> ret1 = GetSymbolResultByLine(line, record.generateRecord.originList);
			List<int> index1 = GetSymbolIndexByLine(line, record.generateRecord.originList);
			line = new PayLine();
			for(int i = 0; i < record.generateRecord.originList.Count; i++){
				line.cells.Add(2);
			}
			List<int> ret2 = GetSymbolResultByLine(line, record.generateRecord.originList); 
			List<int> index2 = GetSymbolIndexByLine(line, record.generateRecord.originList); 

            // rets[i] and indexs[i] become wheel i's three rows of symbol numbers and reel
            // indices.
            for (int i = 0; i < ret2.Count; i++)
            {
				List<int> ret = new List<int>();
				ret.Add(ret0[i]);
				ret.Add(ret1[i]);
				ret.Add(ret2[i]);
				rets.Add(ret);
                List<int> index = new List<int>();
                index.Add(index0[i]);
                index.Add(index1[i]);
                index.Add(index2[i]);
                indexs.Add(index);
			}



            Symbol scatterSymbol = null;
            int scatterCount = 0;
            List<int> flash = new List<int>();

            for (int i = 0; i < rets.Count; i++)
            {
                List<int> ret = rets[i];
                // -1 marks a wheel with no scatter; if one wheel shows two scatters, both are
                // counted but the later row's index is kept.
                int fla = -1;
                for(int j = 0; j < ret.Count; j++)
                {
                    Symbol symbol = mSection.symbols[ret[j]];
                    if (symbol.specialType == SpecialType.SCATTER)
                    {
                        // Reward settings come from the last scatter found in wheel-then-row
                        // order.
                        scatterSymbol = symbol;
                        fla = indexs[i][j];
                        scatterCount++;
                        
                        
                    }
                }
                flash.Add(fla);
            }

            if (scatterCount > 0 && scatterSymbol != null)
            {
                // flashList and isPaytable are set whenever any scatter appears, even if no reward
                // key matches the count.
                record.analyseRecord.flashList = flash;
                record.analyseRecord.isPaytable = true;
                switch (scatterSymbol.valueType)
                {
                    // BET类型
                    case ValueType.BET:
                        // rewardKeys are scatter counts and rewardValues their rewards. With keys
                        // [3,4,5], values [100,200,500], 20 lines and 4 scatters, totalBetPays
                        // becomes 200/20 = 10, replacing any value already there.
                        if(scatterSymbol.rewardKeys.Contains(scatterCount))
                        {
                            int betIndex = scatterSymbol.rewardKeys.IndexOf(scatterCount);
                            record.analyseRecord.totalBetPays = scatterSymbol.rewardValues[betIndex] / mSection.payLines.Count;
                            record.analyseRecord.isMatch = true;
                        }
                        break;
                    case ValueType.BONUS:
                        // BONUS sets the flags for any positive scatter count, without consulting
                        // rewardKeys.
                        record.analyseRecord.isBonus = true;
                        record.analyseRecord.isMatch = true;
                        break;
                    case ValueType.RESPIN:
                        if (scatterSymbol.rewardKeys.Contains(scatterCount))
                        {
                            int respinIndex = scatterSymbol.rewardKeys.IndexOf(scatterCount);
                            record.analyseRecord.freespinTimes = scatterSymbol.rewardValues[respinIndex];
                            record.analyseRecord.isMatch = true;
                        }
                        break;
                }
            }
            

            return record;
        }
    }
}
