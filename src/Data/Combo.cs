/*
 * Serializable combo entry holding an id, a rollTime, a ComboLevel and an integer list.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class Combo {
        public int id;
        public float rollTime;
        public ComboLevel comboLevel;
        public List<int> combos = new List<int>();
    }
}
