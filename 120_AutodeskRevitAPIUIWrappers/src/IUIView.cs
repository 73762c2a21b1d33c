/*
 * One open view window: its view element id, window rectangle, current zoom corners and validity
 * flag, plus a zoom that centres the view on the rectangle spanned by two corner points.
 */
#region Namespaces

using System.Collections.Generic;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IUIView : IRevitAdapter
    {
        #region Public Methods
        IRectangle GetWindowRectangle();
        IList<IXYZ> GetZoomCorners();
        void ZoomAndCenterRectangle(IXYZ viewCorner1, IXYZ viewCorner2);
        #endregion

        #region Public Properties
        bool IsValidObject { get; }
        IElementId ViewId { get; }
        #endregion
    }
}
