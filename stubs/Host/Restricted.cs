// Stand-in for the host application's framework (not the real framework): string and sequence helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Restricted
{
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);

        public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (var item in source)
                action(item, index++);
        }
    }

    public static class StringExtensions
    {
        /// <summary>Replaces the first occurrence of oldValue; the string is unchanged when it has none.</summary>
        public static string ReplaceFirstMatch(this string text, string oldValue, string newValue)
        {
            int index = text.IndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index) + newValue + text.Substring(index + oldValue.Length);
        }
    }
}
