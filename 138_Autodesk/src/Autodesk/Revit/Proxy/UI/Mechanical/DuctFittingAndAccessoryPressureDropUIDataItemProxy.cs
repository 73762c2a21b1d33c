using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Mechanical
{
    /// <summary>The host side of DuctFittingAndAccessoryPressureDropUIDataItem.</summary>
    public class DuctFittingAndAccessoryPressureDropUIDataItemProxy : UIProxy
    {
    }
}
