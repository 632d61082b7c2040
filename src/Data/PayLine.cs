/*
 * Serializable pay line with an id, a color string and an integer cells list.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class PayLine{
        public int id;
        public string color;
        public List<int> cells = new List<int>();
    }
}
