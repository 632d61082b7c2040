/*
 * Defines one reel preset: the symbols it can show, plus six alternative integer weight lists for
 * base play, three plans, a fail case and free spins.
 */
using System.Collections.Generic;
using System;

namespace Data {
    //转轮预设配置
    [Serializable]
    public class Wheel
    {
        public int id;
        public string name;
        public int originReel;
        public WheelType wheelType;

        public List<int> symbolList = new List<int>();
        public List<int> weightBase = new List<int>();
        public List<int> weightPlan1 = new List<int>();
        public List<int> weightPlan2 = new List<int>();
        public List<int> weightPlan3 = new List<int>();
        public List<int> weightFail = new List<int>();
        public List<int> weightFreespin = new List<int>();
    }
}
