/*
 * A positional matcher: position i of the combination is compared with symbolList[i], so
 * symbolList must be at least as long as realSymbols. BASE tables allow wild substitution and pay
 * payList[lv] times the multiplier. RESPIN tables need an exact line and award payList[0] respins
 * with isRespinWin false. BONUS tables need an exact line and set isBonus and bonusType. For other
 * table types, the respin and bonus checks fall back to scanning for respin or bonus wild symbols.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Slots{
	public class PaytableOrder : PaytableBase {
		public PaytableOrder(Data.PayTable payTable) : base(payTable) {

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
				// The line counts as pure wild only if no symbol has a NORMAL symbol type or a
				// NORMAL special type.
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
					Data.Symbol rSymbol = symbols[realSymbols[i]];
					Data.SymbolType type = rSymbol.symbolType;
					Data.SpecialType specialType = symbols[payTable.symbolList[i]].specialType;
					// A position matches if it holds exactly the required symbol, or if the drawn
					// symbol is not NORMAL type, the required symbol's special type is NORMAL, and
					// the line is not pure wild. Example: required [A,A,A] and drawn [A,W,A],
					// where W is a wild and the line is not pure wild: all three match. On a
					// pure-wild line every position must match exactly.
					if(realSymbols[i] == payTable.symbolList[i] ||
						(type != Data.SymbolType.NORMAL && specialType == Data.SpecialType.NORMAL && !pureWild)){

						// Every matched position multiplies in its own symbol's multiplier,
						// whether it matched exactly or through a wild.
						if(payTable.useMultipier > 0){
							multiplier = multiplier * rSymbol.multiplier;
						}
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else {
						paytableResult.isMatch = false;
						// A single miss clears isMatch for the whole line; later positions are
						// still checked, but pays is never written.
						multiplier = 0;
					}
				}

				if(paytableResult.isMatch){
					paytableResult.isPaytable = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.pays = payTable.payList[lv] * multiplier;
				}
			}
		}

		public override void ComparePaytableByRespin(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByRespin(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			if(payTable.valueType == Data.ValueType.RESPIN){
				bool match = true;

				List<int> matchtemp = new List<int>();

				// Respin lines need exact symbols at every position, with no wild substitution,
				// and a miss records -1.
				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					if(realSymbols[i] == payTable.symbolList[i]){
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else
					{
						matchtemp.Add(-1);
						match = false;
					}
				}

				if(match){
					paytableResult.isMatch = match;
					paytableResult.isPaytable = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.respin = payTable.payList[0];
					paytableResult.isRespinWin = false;
				}
			}
			else
			{
				// Same respin-wild fallback as in PaytableContain: WILDLOCKRESPIN also adds its
				// position to locks, the last wild found supplies the reward, and flashIcons is
				// replaced only when pays is not positive.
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

		public override void ComparePaytableByBonus(ref Data.PaytableResult paytableResult , List<int> realSymbols , List<int> realSymbolsIndex, List<Data.Symbol > symbols , int lv){
			base.ComparePaytableByBonus(ref paytableResult , realSymbols , realSymbolsIndex , symbols , lv);
			if(payTable.valueType == Data.ValueType.BONUS){
				bool match = true;

				List<int> matchtemp = new List<int>();

				// A mismatch adds no entry to matchtemp, but flashIcons is written only when every
				// position matched, and then the list has one entry per position.
				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					if(realSymbols[i] == payTable.symbolList[i]){
						matchtemp.Add(realSymbolsIndex[i]);
					}
					else
					{
						match = false;
					}
				}

				if(match){
					paytableResult.isMatch = match;
					paytableResult.isPaytable = true;
					paytableResult.flashIcons = matchtemp;
					paytableResult.isBonus = match;
					paytableResult.bonusType = payTable.bonusType;
				}
			}
			else
			{
				// For non-bonus tables, each WILDBONUS symbol triggers a bonus and the last one
				// found supplies bonusType; matchtemp holds only those symbols' reel indices, with
				// no -1 entries.
				List<int> matchtemp = new List<int>();
				bool match = false;
				Data.Symbol trueWild = null;

				for(int i = 0 ; i < realSymbols.Count ; i++)
				{
					Data.Symbol rSymbol = symbols[realSymbols[i]];
					Data.SymbolType type = rSymbol.symbolType;

					if(type == Data.SymbolType.WILDBONUS){
						trueWild = rSymbol;
						match = true;
						matchtemp.Add(realSymbolsIndex[i]);
					}
				}

				if(match && trueWild != null){
					paytableResult.isMatch = true;
					paytableResult.isPaytable = false;
					if(paytableResult.pays <= 0){
						paytableResult.flashIcons = matchtemp;
					}

					paytableResult.isBonus = match;
					paytableResult.bonusType = trueWild.bonusType;
				}
			}
		}
	}
}
