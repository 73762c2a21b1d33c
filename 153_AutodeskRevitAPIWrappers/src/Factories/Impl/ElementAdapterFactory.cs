using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of element type adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public static class ElementAdapterFactory
{
    /// <summary>
    ///     Gets a concrete instance of an <see cref="IElement" /> implementation.
    /// </summary>
    /// <param name="revitElement">
    ///     <see cref="Element" />
    /// </param>
    /// <returns>The newly instantiated element.</returns>
    public static IElement CreateElement(Element revitElement)
    {
        // Factory pattern:
        if (revitElement is RevitLinkInstance revitLinkInstance)
        {
            // Link instances get the specialised adapter. Every other element, including other
            // subclasses, gets the plain ElementAdapter.
            return new RevitLinkInstanceAdapter(revitLinkInstance);
        }

        return new ElementAdapter(revitElement);
    }
}
