/*
 * The UI side of an open document: its active view, which can also be set, the wrapped database
 * document, the current selection and a validity flag. It also lists open UI views, requests a
 * view change, and refreshes or updates views.
 */
#region Namespaces

using System.Collections.Generic;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers.Selection;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IUIDocument : IRevitAdapter
    {
        #region Public Methods
        IList<IUIView> GetOpenUIViews();
        void RefreshActiveView();
        void RequestViewChange(global::Autodesk.Revit.API.Wrappers.DB.IView view);
        void UpdateAllOpenViews();

        #endregion

        #region Public Properties

        IView ActiveView { get; set; }
        global::Autodesk.Revit.API.Wrappers.DB.IDocument Document { get; }

        ISelection Selection { get; }

        bool IsValidObject { get; }
        
        #endregion
    }
}
