/*
 * Copies a live Revit element's name, unique id, type family name and parameters once, in the
 * constructor, so later code reads them without the element. A type element supplies its own
 * family name; any other element looks its type up in its document. Parameters are split into two
 * arrays of ParameterCache.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// Snapshot of an element's name, unique id, family name and parameters: the public ones in the
    /// element's parameter order, then the ones the element holds outside that order.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ElementCache
    {
        internal ElementCache(Element element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            this.Name = element.Name;
            this.UniqueId = element.UniqueId;
            ElementType elementType = element as ElementType;
            // When the element is not itself an ElementType, its type is fetched from its
            // document. With no type found, FamilyName becomes an empty string.
            if (elementType == null && element.Document != null && element.GetTypeId() != null)
            {
                elementType = element.Document.GetElement(element.GetTypeId()) as ElementType;
            }
            this.FamilyName = elementType?.FamilyName ?? string.Empty;
            IList<Parameter> ordered = element.GetOrderedParameters();
            this.SortedPublicParameters = ordered.Select(p => new ParameterCache(p)).ToArray();
            // A parameter from element.Parameters lands here only if Contains does not find it in
            // the ordered list, so it goes into one array or the other, never both.
            this.AdditionalParameters = element.Parameters.Cast<Parameter>()
                .Where(p => !ordered.Contains(p))
                .Select(p => new ParameterCache(p))
                .ToArray();
        }

        public string Name { get; }

        public string UniqueId { get; }

        public string FamilyName { get; }

        public ParameterCache[] SortedPublicParameters { get; }

        public ParameterCache[] AdditionalParameters { get; }
    }
}
