using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Proxy.UI.Selection
{
    /// <summary>The host side of PickedBox: the two corners the user picked.</summary>
    public class PickedBoxProxy : IDisposable
    {
        public PickedBoxProxy(XYZ min, XYZ max)
        {
            Min = min;
            Max = max;
        }

        public XYZ Min { get; }

        public XYZ Max { get; }

        public void Dispose()
        {
        }
    }
}
