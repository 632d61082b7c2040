/*
 * Serializable pay table entry with comparison, value and bonus types, an integer useMultipier, an
 * isReadSymbol switch, and the integer lists symbolList and payList, both starting empty.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class PayTable {
        public int id;
        public CompareType compareType;
        public int useMultipier;
        public ValueType valueType;
        public BonusType bonusType;
        public bool isReadSymbol;
        public List<int> symbolList = new List<int>();
        public List<int> payList = new List<int>();
    }
}
