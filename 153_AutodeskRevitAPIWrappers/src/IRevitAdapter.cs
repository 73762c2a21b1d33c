namespace Autodesk.Revit.API.Wrappers;

/// <summary>
///     Gives access to the Revit object wrapped by an adapter.
/// </summary>
public interface IRevitAdapter
{
    /// <summary>
    ///     Returns the wrapped Revit object as the requested type.
    /// </summary>
    T ToRevit<T>() where T : class;
}
