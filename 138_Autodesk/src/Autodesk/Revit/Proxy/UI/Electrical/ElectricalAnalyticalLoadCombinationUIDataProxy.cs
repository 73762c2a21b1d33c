using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Electrical
{
    /// <summary>The host side of ElectricalAnalyticalLoadCombinationUIData.</summary>
    public class ElectricalAnalyticalLoadCombinationUIDataProxy : UIProxy
    {
    }
}
