namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ElementId" />
/// </summary>
public interface IElementIdStatic
{
    /// <summary>
    ///     The invalid element id.
    ///     The initial value of ElementId member variable is equivalent to InvalidElementId.
    /// </summary>
    IElementId InvalidElementId { get; }
}
