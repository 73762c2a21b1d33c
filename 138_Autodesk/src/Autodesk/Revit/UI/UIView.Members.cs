using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
  public partial class UIView
  {
    /// <summary>The id of the view shown in this window.</summary>
    public ElementId ViewId => getProxy().View.Id;

    /// <summary>Where the window stands on the screen, in pixels.</summary>
    public Rectangle GetWindowRectangle()
    {
      Rectangle window = getProxy().WindowRectangle;
      return new Rectangle(window.Left, window.Top, window.Right, window.Bottom);
    }

    /// <summary>The lower-left and upper-right corners, in model coordinates, of the region the window shows.</summary>
    public IList<XYZ> GetZoomCorners() => getProxy().ZoomCorners.ToList();

    /// <summary>Zooms the window to the rectangle between two opposite corners and centres it there.</summary>
    public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
    {
      getProxy().ZoomCorners = new[]
      {
        new XYZ(Math.Min(viewCorner1.X, viewCorner2.X), Math.Min(viewCorner1.Y, viewCorner2.Y), Math.Min(viewCorner1.Z, viewCorner2.Z)),
        new XYZ(Math.Max(viewCorner1.X, viewCorner2.X), Math.Max(viewCorner1.Y, viewCorner2.Y), Math.Max(viewCorner1.Z, viewCorner2.Z))
      };
      getProxy().Redraw();
    }
  }
}
