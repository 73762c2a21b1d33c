namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="TemporaryGraphicsManager" />.
/// </summary>
public interface ITemporaryGraphicsManagerStatic
{
    /// <summary>
    ///     Gets the graphics manager for a specific document.
    /// </summary>
    /// <param name="document">The document the graphic manager is attached to.</param>
    ITemporaryGraphicsManager GetTemporaryGraphicsManager(IDocument document);
}
