/*
 * Chooses which IElementProxy to build for a Revit element. The plain choice is an
 * EvaluatedElementProxy, whose constructor snapshots the element through ElementCache. The other
 * is a ClosureElementProxy, which also restricts the component types it accepts.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal static class ElementProxyFactory
    {
        public static IElementProxy CreateElementProxy(Element element)
        {
            return new EvaluatedElementProxy(element);
        }

        public static IElementProxy CreateClosureElementProxy(Element element, ISet<string> componentTypeIds)
        {
            // An empty set accepts every component type, a non-empty set also gets the
            // alternate-identifiers component type added, and a null set throws
            // ArgumentNullException.
            return new ClosureElementProxy(element, componentTypeIds);
        }
    }
}
