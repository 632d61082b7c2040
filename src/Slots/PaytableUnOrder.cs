/*
 * An order-free matcher: each position must hold a symbol that appears anywhere in symbolList or a
 * wild-type symbol, and any SCATTER special type fails. BASE tables also apply the pure-wild rule
 * and pay payList[lv] times the multiplier. RESPIN tables use the same test without the pure-wild
 * rule and award payList[0] respins. Any other table type falls back to scanning for respin wilds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Slots{
	public class PaytableUnOrder : PaytableBase {
		public PaytableUnOrder(Data.PayTable payTable) : base(payTable) {

		}

		public override void ComparePaytableResult(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol> symbols , int lv){
			base.ComparePaytableResult(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
		}

		public override void ComparePaytableByBase(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByBase(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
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

				List<int> matchtemp = new List<int>();

				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					int symbol = realSymbols[i];
					Data.Symbol rSymbol = symbols[symbol];
					Data.SymbolType type = rSymbol.symbolType;
					// Example: symbolList [A,B] and drawn [B,A,W], where W is not NORMAL type and
					// the line is not pure wild: every position counts. A SCATTER symbol fails
					// even if it is in symbolList.
					if(payTable.symbolList.Contains(symbol) ||
						(type != Data.SymbolType.NORMAL && !pureWild)){
						if(rSymbol.specialType != Data.SpecialType.SCATTER)
						{
							matchtemp.Add(realSymbolsIndex[i]);
							if(payTable.useMultipier > 0){
								multiplier = multiplier * rSymbol.multiplier;
							}
							continue;
						}
					}

					// A failing position records -1 and clears isMatch, but the loop goes on so
					// that matchtemp keeps one entry per position.
					matchtemp.Add(-1);
					paytableResult.isMatch = false;
				}

				if(paytableResult.isMatch){
					paytableResult.flashIcons = matchtemp;
					paytableResult.isPaytable = true;
					paytableResult.pays = payTable.payList[lv] * multiplier;
				}
			}
		}

		public override void ComparePaytableByRespin(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByRespin(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			if(payTable.valueType == Data.ValueType.RESPIN){
				bool match = true;

				int multiplier = 1;

				List<int> temp = new List<int>();
				temp.AddRange(realSymbols);
				List<int> matchtemp = new List<int>();

				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					int symbol = realSymbols[i];
					Data.Symbol rSymbol = symbols[symbol];
					Data.SymbolType type = rSymbol.symbolType;
					// Unlike the base check, any non-NORMAL symbol counts here even on a pure-wild
					// line; temp is filled but never read.
					if(payTable.symbolList.Contains(symbol) ||
						(type != Data.SymbolType.NORMAL)){
						if(rSymbol.specialType != Data.SpecialType.SCATTER)
						{
							matchtemp.Add(realSymbolsIndex[i]);
							if(payTable.useMultipier > 0){
								multiplier = multiplier * rSymbol.multiplier;
							}
							continue;
						}
					}

					matchtemp.Add(-1);
					match = false;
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
				// Same respin-wild fallback as in the other matchers: lock wilds add their
				// positions to locks, and the last wild found supplies the respin count.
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
	}
}
