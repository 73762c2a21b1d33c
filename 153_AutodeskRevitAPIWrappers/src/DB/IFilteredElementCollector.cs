namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.FilteredElementCollector" />.
/// </summary>
public interface IFilteredElementCollector : System.Collections.Generic.IEnumerable<IElement>
{
    /// <summary>
    ///     Searches for elements of a certain class.
    /// </summary>
    /// <param name="type">The type of requested elements.</param>
    IFilteredElementCollector OfClass(System.Type type);

    /// <summary>
    ///     Gets the first element that meets all filter conditions.
    /// </summary>
    IElement FirstElement();
}
