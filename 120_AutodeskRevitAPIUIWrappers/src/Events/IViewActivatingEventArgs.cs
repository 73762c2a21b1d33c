/*
 * Carries only the wrapped document to handlers notified before a view becomes active.
 */
#region Namespaces

using Autodesk.Revit.API.Wrappers;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface IViewActivatingEventArgs
    {
        #region Public Properties
        Autodesk.Revit.API.Wrappers.DB.IDocument Document { get; }
        #endregion
    }
}
