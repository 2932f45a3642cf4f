// Stand-in for Crosstales' bad-word filter Crosstales.BWF.BWFManager: replaces the listed words in a text with '*'.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Crosstales.BWF.Model;
using UnityEngine;

namespace Crosstales.BWF
{
    public static class BWFManager
    {
        // The domain list the project ships: the Resources text asset "BWF/domains", one entry a line
        // (blank lines are skipped). An empty file filters nothing.
        private const string DomainListResource = "BWF/domains";
        // The bad-word list, in the same form: the Resources text asset "BWF/badwords".
        private const string BadWordListResource = "BWF/badwords";

        private static Regex domainFilter;
        private static Regex badWordFilter;

        // Replaces every whole-word, case-insensitive occurrence of an entry of the lists the mask
        // selects with as many '*' as it has characters.
        public static string ReplaceAll(string text, ManagerMask mask)
        {
            if ((mask & ManagerMask.BadWord) != 0)
                text = Filter(BadWordFilter, text);
            if ((mask & ManagerMask.Domain) != 0)
                text = Filter(DomainFilter, text);
            return text;
        }

        private static Regex BadWordFilter => badWordFilter ?? (badWordFilter = BuildFilter(Resources.Load<TextAsset>(BadWordListResource).text));

        private static Regex DomainFilter => domainFilter ?? (domainFilter = BuildFilter(Resources.Load<TextAsset>(DomainListResource).text));

        private static string Filter(Regex filter, string text)
        {
            return filter == null ? text : filter.Replace(text, m => new string('*', m.Length));
        }

        // One alternation of the escaped entries, longest first; null for an empty list.
        private static Regex BuildFilter(string list)
        {
            var entries = new List<string>();
            foreach (string line in list.Split('\n'))
            {
                string entry = line.Trim();
                if (entry.Length > 0) entries.Add(Regex.Escape(entry));
            }
            if (entries.Count == 0) return null;
            entries.Sort((a, b) => b.Length.CompareTo(a.Length));
            return new Regex(@"(?<!\w)(?:" + string.Join("|", entries) + @")(?!\w)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }
    }
}
