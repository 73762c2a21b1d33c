/*
 * Carries the newly active view and its document, both as wrapper interfaces, to view-activated
 * handlers.
 */
#region Namespaces

using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface IViewActivatedEventArgs
    {
        #region Public Properties
        IView CurrentActiveView { get; }
        IDocument Document { get; }
        #endregion
    }
}
