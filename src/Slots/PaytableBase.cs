/*
 * A base matcher that fills a PaytableResult for one symbol combination against one paytable.
 * ComparePaytableResult runs four checks in a fixed order: base, respin, bonus, lock. Here the
 * respin and bonus checks are empty and the lock check marks WILDLOCK positions; subclasses
 * override the checks. Each entry of realSymbols indexes into symbols, realSymbolsIndex runs
 * parallel to it and supplies the values used for flashIcons, and lv selects a pay level.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Slots{
	public class PaytableBase {
		public Data.PayTable payTable;

		public PaytableBase(Data.PayTable paytable)
		{
			this.payTable = paytable;
		}

		/// <summary>
		/// The base check must run first, because it sets the paytable and clears locks, and the
		/// later checks add to locks.
		/// </summary>
		public virtual void ComparePaytableResult(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol> symbols , int lv){
			ComparePaytableByBase(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			ComparePaytableByRespin(ref paytableResult , realSymbols , realSymbolsIndex , symbols, lv);
			ComparePaytableByBonus(ref paytableResult , realSymbols , realSymbolsIndex , symbols, lv);
			ComparePaytableByLock(ref paytableResult , realSymbols , realSymbolsIndex , symbols,lv);
		}

		public virtual void ComparePaytableByBase(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv)
		{
			paytableResult.paytable = payTable;
			paytableResult.locks.Clear();
		}

		public virtual void ComparePaytableByRespin(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv)
		{

		}

		public virtual void ComparePaytableByBonus(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv)
		{

		}

		/// <summary>
		/// Records the position i, not the reel index, of each WILDLOCK symbol; for example, types
		/// [NORMAL, WILDLOCK, NORMAL] give locks [1]. Any lock sets isMatch true, even if an
		/// earlier check left it false.
		/// </summary>
		public virtual void ComparePaytableByLock(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv)
		{
			for(int i = 0 ; i < realSymbols.Count ; i++)
			{
				Data.Symbol symbol = symbols[realSymbols[i]];
				Data.SymbolType type = symbol.symbolType;
				if(type == Data.SymbolType.WILDLOCK){
					paytableResult.locks.Add(i);
				}
			}

			if(paytableResult.locks.Count > 0)
			{
				paytableResult.isMatch = true;
			}
		}
	}
}
