using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of RevisionsOnSheetUIServiceData.</summary>
    public class RevisionsOnSheetUIServiceDataProxy : UIProxy
    {
    }
}
