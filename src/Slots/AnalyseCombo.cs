/*
 * For each pay line, finds the first configured combo that its symbols satisfy and records the
 * line and that combo in comboInfoList. The list is cleared first, so only this spin's lines
 * remain. Symbols are read at the originList reel positions through the base line helper.
 */
using System.Collections.Generic;
using Data;
namespace Slots
{
    public class AnalyseCombo : AnalyseBase
    {
        public AnalyseCombo()
        {
        }

        override public Record Analyse(Record record, SlotMachine slot)
        {
            record = base.Analyse(record, slot);
            record.analyseRecord.comboInfoList.Clear();
            

            foreach (PayLine line in mSection.payLines)
            {
                ComboInfo comboInfo = new ComboInfo();
                List<int> result = GetSymbolResultByLine(line, record.generateRecord.originList); 

                bool isFind = false;

                foreach (Combo combo in mSection.combos)
                {
                    bool flag = true;

                    // Checks only the first combo.combos.Count cells, so the line result needs at
                    // least that many entries.
                    for (int i = 0; i < combo.combos.Count; i++)
                    {
                        Symbol symbol = mSection.symbols[result[i]];
                        SymbolType symbolType = symbol.symbolType;
                        SpecialType specialType = mSection.symbols[combo.combos[i]].specialType;
                        // A cell matches when its symbol number equals the combo's, or when the
                        // drawn symbol has a non-default symbolType and the combo's symbol there
                        // is NORMAL. For example, combo [3,3,3] against [3,5,3] passes if symbol 5
                        // has a non-default type and symbol 3 is NORMAL.
                        flag = flag && ( combo.combos[i] == result[i] ||  (symbolType != default(SymbolType) && specialType == SpecialType.NORMAL));
                    }

                    // The first matching combo wins, and later combos are not checked for this
                    // line.
                    if (flag)
                    {
                        isFind = true;
                        comboInfo.combo = combo;
                        break;
                    }
                }

                // 是不是combo
                if (isFind)
                {
                    comboInfo.line = line;
                    comboInfo.isCombo = true;
                }

                if (isFind)
                {
                    record.analyseRecord.comboInfoList.Add(comboInfo);
                }
            }
            return record;
        }
    }
}
