/*
 * Shared base for the spin analyzers. Analyse caches the slot machine's current section, builds
 * the paytable matchers on the first call only, and returns the record unchanged for subclasses to
 * fill. The two line helpers turn per-wheel reel positions plus a pay line's row offsets into
 * either symbol numbers or zero-based reel indices, wrapping around each wheel once.
 * GetAllSymbolResult applies both helpers to rows 0, 1 and 2 to produce a three-row grid per
 * wheel.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;
using LuaFramework;

namespace Slots
{
    public class AnalyseBase : IAnalizer
    {
        /// <summary>
        /// Passed to every paytable comparison in AnalyseDefault; it is not assigned here, so it
        /// stays 0 unless a subclass sets it.
        /// </summary>
        protected int payLv;
		protected Section mSection;
		/// <summary>
		/// Filled once by CalculatePaytable and then reused, even if a later call brings a section
		/// with different paytables.
		/// </summary>
		protected List<PaytableBase> paytableList = new List<PaytableBase>();
        public AnalyseBase()
        {
        }

        public virtual Record Analyse(Record record, SlotMachine slot)
        {
            // Refreshed on every call, so the helpers below read the wheels of the current
            // section.
            mSection = slot.GetSection();

            CalculatePaytable();

            return record;
        }

		protected List<int> GetSymbolResultByLine(PayLine line, List<int> result)
		{
			if(line != null){
				List<int> t = new List<int>();
				// Iterates over the line's cells and indexes wheelList and result by the same i,
				// so both need at least as many entries as the line.
				for (int i = 0; i < line.cells.Count; i++)
	            {
	                Wheel wheel = mSection.wheels.wheelList[i];
	                // result[i] plus the offset is a one-based reel position. With 20 symbols,
	                // result 20 and cell 2 give 22, which wraps to 2 and reads symbolList[1].
	                // Result 0 with cell 0 gives 0, which wraps to 20 and reads symbolList[19].
	                // Only one wrap is applied.
	                int startIndex = result[i] + line.cells[i];

	                if (startIndex < 1)
	                {
	                    startIndex += wheel.symbolList.Count;
	                }
	                else if (startIndex > wheel.symbolList.Count )
	                {
	                    startIndex = startIndex - wheel.symbolList.Count ;
	                }
	                t.Add(wheel.symbolList[startIndex-1]);
	            }
	            return t;
			}else{
				Debug.LogError("line error");
				return null;
			}
			
		}


		/// <summary>
		/// realIndexs is appended to, not cleared; afterwards rets[i] and realIndexs[i] hold wheel
		/// i's rows 0 to 2.
		/// </summary>
		protected List<List<int>> GetAllSymbolResult(List<int> result, ref List<List<int>> realIndexs){
			List<List<int>> rets = new List<List<int>>();
			// Row offsets 0, 1 and 2 read the positions result[i]-1, result[i] and result[i]+1 on
			// each wheel.
			PayLine line = new PayLine();
			for(int i = 0; i < result.Count; i++){
				line.cells.Add(0);
			}
			List<int> ret0 = GetSymbolResultByLine(line, result);
			List<int> index0 = GetSymbolIndexByLine(line, result);
			line = new PayLine();
			for(int i = 0; i < result.Count; i++){
				line.cells.Add(1);
			}
			List<int> ret1 = GetSymbolResultByLine(line, result);
			List<int> index1 = GetSymbolIndexByLine(line, result);
			line = new PayLine();
			for(int i = 0; i < result.Count; i++){
				line.cells.Add(2);
			}
			List<int> ret2 = GetSymbolResultByLine(line, result); 
			List<int> index2 = GetSymbolIndexByLine(line, result); 
			for(int i = 0 ; i < ret2.Count; i++){
				List<int> ret = new List<int>();
				ret.Add(ret0[i]);
				ret.Add(ret1[i]);
				ret.Add(ret2[i]);
				rets.Add(ret);
				List<int> index = new List<int>();
				index.Add(index0[i]);
				index.Add(index1[i]);
				index.Add(index2[i]);
				realIndexs.Add(index);
			}
			return rets;
		}

		protected List<int> GetSymbolIndexByLine(PayLine line, List<int> result)
		{
			if(line != null){
				List<int> t = new List<int>();
				for (int i = 0; i < line.cells.Count; i++)
	            {
	                Wheel wheel = mSection.wheels.wheelList[i];
	                int startIndex = result[i] + line.cells[i];

	                if (startIndex < 1)
	                {
	                    startIndex = wheel.symbolList.Count + startIndex;
	                }
	                else if (startIndex > wheel.symbolList.Count )
	                {
	                    startIndex = startIndex - wheel.symbolList.Count;
	                }
	                // Uses the same wrap as GetSymbolResultByLine but returns the zero-based reel
	                // index instead of the symbol number.
	                t.Add(startIndex - 1);
	            }
	            return t;
			}else{
				Debug.LogError("line error");
				return null;
			}
			
		}

        void CalculatePaytable()
        {
            // A non-empty list means the matchers were already built, so later calls skip this.
            if (paytableList.Count == 0)
            {
                foreach (PayTable paytable in mSection.paytables)
                {
                    switch (paytable.compareType)
                    {
                        case CompareType.ORDER:
                            PaytableOrder paytableOrder = new PaytableOrder(paytable);
                            paytableList.Add(paytableOrder);
                            break;
                        case CompareType.UNORDER:
                            PaytableUnOrder paytableUnOrder = new PaytableUnOrder(paytable);
                            paytableList.Add(paytableUnOrder);
                            break;
                        case CompareType.CONTAIN:
                            PaytableContain paytableContain = new PaytableContain(paytable);
                            paytableList.Add(paytableContain);
                            break;
                        // ORDERLINE is served by PaytableUnOrderLine; a compare type with no case
                        // adds no matcher.
                        case CompareType.ORDERLINE:
                            PaytableUnOrderLine paytableUnOrderLine = new PaytableUnOrderLine(paytable);
                            paytableList.Add(paytableUnOrderLine);
                            break;
                    }
                }
            }
        }
    }
}
