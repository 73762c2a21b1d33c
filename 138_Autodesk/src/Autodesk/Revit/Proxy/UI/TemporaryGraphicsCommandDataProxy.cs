using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of TemporaryGraphicsCommandData: the document of the clicked graphics and their index.</summary>
    public class TemporaryGraphicsCommandDataProxy : UIProxy
    {
        public Document Document { get; set; }

        public int Index { get; set; }
    }
}
