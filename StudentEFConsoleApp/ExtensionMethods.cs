using System;
using System.Collections.Generic;
using System.Linq;

namespace StudentEFConsoleApp.EntityFramework.ExtensionMethods
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items of the first sequence whose key is not among the keys of the second, compared
        /// when the result is enumerated.
        /// </summary>
        public static IEnumerable<T> Except<T, TKey>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, TKey> keySelector)
        {
            return first.Where(item => !second.Select(keySelector).Contains(keySelector(item)));
        }
    }
}
