/*
 * Reports the index and document of a clicked temporary graphics object.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface ITemporaryGraphicsCommandData : IRevitAdapter
    {
        int Index { get; }
        Autodesk.Revit.API.Wrappers.DB.IDocument Document { get; }
    }
}
