/*
 * A run matcher: it counts qualifying symbols from the first position and stops at the first that
 * fails. A symbol qualifies if it is in symbolList, or if both its symbol type and its special
 * type are not NORMAL. The pay is taken from payList at the run length, not at lv. Only BASE
 * tables are handled here; the respin and bonus checks add nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Slots{
	public class PaytableUnOrderLine : PaytableBase {
		public PaytableUnOrderLine(Data.PayTable payTable) : base(payTable) {

		}

		public override void ComparePaytableResult(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol> symbols , int lv){
			base.ComparePaytableResult(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
		}

		public override void ComparePaytableByBase(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByBase(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			if(payTable.valueType == Data.ValueType.BASE)
			{
				int multiplier = 1;

				// Starts false, unlike the other matchers, so only a paying run sets it true here.
				paytableResult.isMatch = false;

				int runLength = 0;

				List<int> matchtemp = new List<int>();

				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					int symbol = realSymbols[i];
					Data.Symbol rSymbol = symbols[symbol];
					Data.SymbolType type = rSymbol.symbolType;
					if(payTable.symbolList.Contains(symbol) ||
						(type != Data.SymbolType.NORMAL && rSymbol.specialType != Data.SpecialType.NORMAL)){
						// Only positions in the run are added; positions after the break get no
						// entry, not even -1.
						matchtemp.Add(realSymbolsIndex[i]);
						if(payTable.useMultipier > 0){
							multiplier = multiplier * rSymbol.multiplier;
						}
						runLength++;
					}
					else
					{
						break;
					}
				}

				// Example: a run of 3 uses payList[2], and a zero entry there means that length
				// does not pay. If the first symbol fails, the run is 0 and nothing pays. A full
				// line needs at least realSymbols.Count entries in payList.
				if(runLength > 0 && payTable.payList[runLength-1] > 0){
					paytableResult.isMatch = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.isPaytable = true;
					paytableResult.pays = payTable.payList[runLength-1] * multiplier;
				}
			}
		}

		/// <summary>
		/// Adds nothing to the base bonus check, which is empty.
		/// </summary>
		public override void ComparePaytableByBonus(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByBonus(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
		}
	}
}
