using Autodesk.Revit.API.Wrappers.DB.Events;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.RevitLinkInstance" />
/// </summary>
public interface IRevitLinkInstance : IElement
{
    /// <summary>
    /// Returns null when the linked document is not loaded.
    /// </summary>
    IDocument GetLinkDocument();
}
