/*
 * Describes one almost-win entry in Section.almostwin: an id, an int rollTime and a result list.
 */
using System.Collections.Generic;
using System;

namespace Data {
    [Serializable]
    public class Win
    {
        public int id;
        public int rollTime;
        public List<int> result = new List<int>();
    }
}
