/*
 * Serializable extraction rules: ExtractRule holds a list of ExtractBody entries, each with a
 * name, a PayTable, a BonusType and an integer isCheck.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class ExtractBody{
        public string name;
        public PayTable payTable;
        public int isCheck;
        public BonusType bonusType;
    }

    [Serializable]
    public class ExtractRule {
        public List<ExtractBody> extractList = new List<ExtractBody>();
    }
}
