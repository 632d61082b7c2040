/*
 * Serializable piggy-bank settings: integer gold amounts and limits, vipPoints, a float pigCost, a
 * buyKey string, texCount, and three lists for pigPercent, targetGold and goldStep.
 */
using System;
using System.Collections.Generic;
namespace Data {
    [Serializable]
    public class PigInfo {
        public int startDollar;
        public int pigBaseGold;
        public int pigGoldLimit;
        public int vipPoints;
        public float pigCost;
        public string buyKey;
        public int texCount;
        public List<float> pigPercent = new List<float>();
        public List<int> targetGold = new List<int>();
        public List<int> goldStep = new List<int>();
    }
}
