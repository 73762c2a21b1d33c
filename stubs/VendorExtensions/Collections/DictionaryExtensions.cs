// Stand-in for the vendor's helper library: Autodesk.Extensions.Collections, AddRange on dictionaries.
using System.Collections.Generic;

namespace Autodesk.Extensions.Collections
{
    public static class DictionaryExtensions
    {
        /// <summary>Adds every entry of items; a key already present throws, as Add does.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
                target.Add(item);
        }
    }
}
