/*
 * Wraps Revit's UIView for IUIView, turning returned Revit values into wrapper adapters and
 * unwrapping wrapper points before calling back into Revit. ViewId and GetWindowRectangle create
 * new adapters on every call, and GetZoomCorners converts the returned points with the ToAdapter
 * extension.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Extensions;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    [ExcludeFromCodeCoverage]
    public class UIViewAdapter : RevitAdapter<Revit.UI.UIView>, IUIView
    {
        public UIViewAdapter(Revit.UI.UIView instance) : base(instance)
        {
        }

        public IElementId ViewId => new ElementIdAdapter(Instance.ViewId);

        public IRectangle GetWindowRectangle()
        {
            return new RectangleAdapter(Instance.GetWindowRectangle());
        }

        public IList<IXYZ> GetZoomCorners()
        {
            return Instance.GetZoomCorners().ToAdapter();
        }

        public void ZoomAndCenterRectangle(IXYZ viewCorner1, IXYZ viewCorner2)
        {
            // The corners are checked in order, so if both are null the exception names
            // viewCorner1; unwrapping happens only after both checks pass.
            if (viewCorner1 == null)
            {
                throw new ArgumentNullException(nameof(viewCorner1));
            }

            if (viewCorner2 == null)
            {
                throw new ArgumentNullException(nameof(viewCorner2));
            }

            var revitViewCorner1 = viewCorner1.ToRevit<Revit.DB.XYZ>();
            var revitViewCorner2 = viewCorner2.ToRevit<Revit.DB.XYZ>();
            Instance.ZoomAndCenterRectangle(revitViewCorner1, revitViewCorner2);
        }

        public bool IsValidObject => Instance.IsValidObject;
    }
}
