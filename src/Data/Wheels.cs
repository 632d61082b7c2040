/*
 * Groups a level's reel presets with four integer weight-ratio lists, three numbered and one for
 * free spins; Section.wheels holds one instance.
 */
using System.Collections.Generic;
using System;

namespace Data {
    //转轮
    [Serializable]
    public class Wheels
    {
        public List<int> weightRatio1 = new List<int>();
        public List<int> weightRatio2 = new List<int>();
        public List<int> weightRatio3 = new List<int>();
        public List<int> weightRatioFreespin = new List<int>();

        public List<Wheel> wheelList = new List<Wheel>();
    }
}
