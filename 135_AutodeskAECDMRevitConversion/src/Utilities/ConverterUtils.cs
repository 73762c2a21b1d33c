/*
 * Helpers for describing Revit elements in log messages and for reading their geometry, plus a
 * generic list conversion. The list conversion wraps each item through the context and collects
 * the results of a per-item converter.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.RevitConversion.Utilities
{
    internal static class Utility
    {
        /// <summary>
        /// Formats as "(id:category - name)", for example "(123:Walls - Basic Wall)". A null
        /// element gives "[NULL]", and a missing category gives "No Category".
        /// </summary>
        public static string DescribeElement(Element element)
        {
            if (null == element) return "[NULL]";
            var id = element.Id;
            var name = element.Name;
            var category = element.Category?.Name ?? "No Category";
            return $"({id}:{category} - {name})";
        }

        /// <summary>
        /// A null proxy and a proxy wrapping a non-Element both give "[NULL]".
        /// </summary>
        public static string DescribeElement(IElementProxy proxy) =>
            DescribeElement(null != proxy ? proxy.GetElement() as Element : null);

        public static IEnumerable<Autodesk.Revit.DB.GeometryObject> GetGeometry(Element element)
        {
            var options = new Options { DetailLevel = ViewDetailLevel.Fine };
            // A null geometry result is mapped to an empty sequence, so callers can enumerate
            // without a null check.
            var enumerable = element.get_Geometry(options);
            return enumerable ?? Enumerable.Empty<Autodesk.Revit.DB.GeometryObject>();
        }
    }

#pragma warning disable IDE1006 // Naming Styles
    internal static class Conversion
#pragma warning restore IDE1006 // Naming Styles
    {
        /// <summary>
        /// Wraps each item with Context.Convert and passes it to elementConverter. Order and count
        /// are kept, and an empty input gives an empty list.
        /// </summary>
        internal static void To<TFrom, TTo>(
            this Converting<IList<TFrom>> convertingList,
            Func<Converting<TFrom>, TTo> elementConverter,
            out IReadOnlyList<TTo> result)
        {
            var fromList = convertingList.From;

            var contents = new List<TTo>(fromList.Count);

            foreach (var from in fromList)
            {
                var element = convertingList.Context.Convert(from);
                var to = elementConverter(element);
                contents.Add(to);
            }

            result = contents;
        }
    }
}
