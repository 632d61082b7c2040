/*
 * Serializable level table: Levels wraps a list of Level rows holding idx, gold, exp, vipPoint and
 * maxBet.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class Level{
        public int idx;
        public int gold;
        public long exp;
        public long vipPoint;
        public int maxBet;
    }

    [Serializable]
    public class Levels {
        public List<Level> level = new List<Level>();
    }
}
