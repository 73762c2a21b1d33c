// Stand-in for the vendor's helper library: ListExtensions, running an action on each item of a list.
using System;
using System.Collections.Generic;

namespace Autodesk.Extensions.Collections
{
    public static class ListExtensions
    {
        public static void ForEach<T>(this IList<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
