/*
 * Wraps a single int list so Section.withoutTables can hold a list of lists, which Unity's
 * serializer cannot store directly.
 */
using System.Collections.Generic;
using System;

namespace Data {
    [Serializable]
    public class WithoutTable
    {
        public List<int> result = new List<int>();
    }
}
