using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices;

/// <summary>
///     Represents a collection of open Revit documents. This is a wrapper for <see cref="Autodesk.Revit.DB.DocumentSet" />
/// </summary>
public interface IDocumentSet : IRevitAdapter, System.Collections.IEnumerable
{
    /// <summary>
    ///     A function to verify if the DocumentSet is empty or not.
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    ///     The size of the DocumentSet.
    /// </summary>
    int Size { get; }
}
