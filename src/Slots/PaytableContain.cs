/*
 * A matcher in which a combination wins when it contains every symbol in the paytable's list, in
 * any position and with copies counted. BASE tables also get the pure-wild flag, a multiplier,
 * flashIcons and a pay. RESPIN tables award payList[0] respins. Any other table type instead scans
 * the combination for respin wilds, which can set locks, a respin count and flashIcons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Slots {
	public class PaytableContain : PaytableBase {
		public PaytableContain(Data.PayTable paytable) : base(paytable) {

		}

		public override void ComparePaytableResult(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol> symbols , int lv){
			base.ComparePaytableResult(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
		}

		public override void ComparePaytableByBase(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByBase(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			// pureWild stays true only when no drawn symbol has a NORMAL symbol type or a NORMAL
			// special type.
			if(payTable.valueType == Data.ValueType.BASE)
			{
				bool pureWild = true;
				paytableResult.isPureWild = false;
				foreach ( int symbol in realSymbols ){
					Data.Symbol rSymbol = symbols[symbol];
					if(rSymbol.symbolType == Data.SymbolType.NORMAL || rSymbol.specialType == Data.SpecialType.NORMAL){
						pureWild = false;
					}
				}
				paytableResult.isPureWild = pureWild;

				int multiplier = 1;
				paytableResult.isMatch = true;
				paytableResult.respin = 0;

				// temp is a working copy, and Remove drops only the first copy of a matched
				// symbol, so a symbol listed twice needs two copies drawn. Example: symbolList
				// [3,3] and drawn [3,5,3]: the first 3 counts 2 and temp becomes [5,3], the second
				// counts 1, so it matches. With a symbol multiplier of 2 the multiplier goes
				// 1*2*2=4, then 4*2*1=8.
				List<int> temp = new List<int>();
				temp.AddRange(realSymbols);
				List<int> matchtemp = new List<int>();
				List<int> oFind = new List<int>();

				for(int i = 0 ; i < payTable.symbolList.Count ; i++)
				{
					int symbol = payTable.symbolList[i];
					int num = ContainElementNum(temp , symbol);
					if(num > 0){
						temp.Remove(symbol);
						Data.Symbol rSymbol = symbols[symbol];

						if(payTable.useMultipier > 0){
							multiplier = multiplier * rSymbol.multiplier * num;
						}

						// Every position holding the symbol goes into oFind; a symbol listed twice
						// adds the same positions again, which is harmless because the next loop
						// only tests whether a position is in the list.
						int index = realSymbols.IndexOf(symbol);
						if(index != -1){
							for(int j = 0 ; j < realSymbols.Count ; j++){
								if(realSymbols[j] == symbol){
									oFind.Add(j);
								}
							}
						}
					}
					else {
						paytableResult.isMatch = false;
					}
				}

				// Builds flashIcons in step with realSymbols: the reel index where the symbol was
				// found, otherwise -1.
				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					bool match = false;
					foreach(int index in oFind)
					{
						if(i == index){
							match = true;
						}
					}

					if(match){
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else{
						matchtemp.Add(-1);
					}
				}

				// On a miss, pays, isPaytable and flashIcons are left as they were.
				if(paytableResult.isMatch){
					paytableResult.isPaytable = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.pays = payTable.payList[lv] * multiplier;
				}
			}
		}

		/// <summary>
		/// The same containment test as the base check, with matchtemp filled with -1 in advance; a
		/// match awards payList[0] respins.
		/// </summary>
		public override void ComparePaytableByRespin(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByRespin(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);

			if(payTable.valueType == Data.ValueType.RESPIN){
				bool match = true;

				int multiplier = 1;

				List<int> temp = new List<int>();
				temp.AddRange(realSymbols);
				// Lines up with realSymbols: -1 until a position's symbol is found below.
				List<int> matchtemp = new List<int>();
				foreach(int symbol in realSymbols){
					matchtemp.Add(-1);
				}

				for(int i = 0 ; i < payTable.symbolList.Count ; i++)
				{
					int symbol = payTable.symbolList[i];
					int num = ContainElementNum(temp , symbol);
					if(num > 0){
						temp.Remove(symbol);
						Data.Symbol rSymbol = symbols[symbol];

						if(payTable.useMultipier > 0){
							multiplier = multiplier * rSymbol.multiplier * num;
						}

						int index = realSymbols.IndexOf(symbol);
						if(index != -1){
							for(int j = 0 ; j < realSymbols.Count ; j++){
								if(realSymbols[j] == symbol){
									// Each copy flashes at its own reel index.
									matchtemp[j] = realSymbolsIndex[j];
								}
							}
						}
					}
					else {
						match = false;
					}
				}

				if(match){
					paytableResult.isMatch = match;
					paytableResult.isPaytable = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.respin = payTable.payList[0];
				}
			}
			else
			{
				// For other table types, a WILDLOCKRESPIN or WILDRESPIN symbol triggers a respin;
				// WILDLOCKRESPIN also adds its position to locks. The last such wild found
				// supplies the respin count and isRespinWin.
				List<int> matchtemp = new List<int>();
				bool match = false;
				Data.Symbol trueWild = null;

				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					Data.Symbol rSymbol = symbols[realSymbols[i]];
					Data.SymbolType type = rSymbol.symbolType;

					if(type == Data.SymbolType.WILDLOCKRESPIN){
						trueWild = rSymbol;
						paytableResult.locks.Add(i);
						match = true;
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else if(type == Data.SymbolType.WILDRESPIN)
					{
						trueWild = rSymbol;
						match = true;
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else
					{
						matchtemp.Add(-1);
					}
				}

				if(match && trueWild != null){
					paytableResult.isMatch = true;
					paytableResult.isPaytable = false;
					// flashIcons is replaced only when nothing has paid yet, so the highlight from
					// a paying base win is kept.
					if(paytableResult.pays <= 0){
						paytableResult.flashIcons = matchtemp;
					}

					if(trueWild.rewardValues.Count > 0){
						paytableResult.respin = trueWild.rewardValues[0];
						paytableResult.isRespinWin = trueWild.isRespinWin;
					}
				}
			}
		}

		/// <summary>
		/// Counts the copies of element in list; an empty list gives 0.
		/// </summary>
		private int ContainElementNum(List<int> list , int element)
		{
			int num = 0;
			foreach(int i in list)
			{
				if(i == element)
				{
					num ++;
				}
			}
			return num;
		}
	}
}
