/*
 * Keeps a string-keyed table of per-panel label records, and turns any string into one token with
 * no whitespace in it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Data
{
    [ProtoContract]
    public class AllLabelResource
    {
        [ProtoMember(1)]
        public Dictionary<string, PanelLabelResource> allLabelDict;

        /// <summary>
        /// Newline, tab and space become backslash-n, backslash-t and backslash-s. Any other
        /// whitespace, such as a carriage return, is then dropped, so "a b" followed by a newline
        /// becomes a, backslash-s, b, backslash-n.
        /// </summary>
        public string TranslationString(string oldString)
        {
            string newString = oldString;
            if (oldString.Contains("\n"))
            {
                newString = oldString.Replace("\n", "\\n");
            }
            if (newString.Contains("\t"))
            {
                newString = newString.Replace("\t", "\\t");
            }
            if (newString.Contains(" "))
            {
                newString = newString.Replace(" ", "\\s");
            }
            var arr = newString.ToCharArray();
            newString = string.Empty;
            foreach (var t in arr)
            {
                if (char.IsWhiteSpace(t)) continue;
                newString += t;
            }
            return newString;
        }
    }
}
