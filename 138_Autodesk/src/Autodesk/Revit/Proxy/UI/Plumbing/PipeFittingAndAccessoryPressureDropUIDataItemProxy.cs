using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Plumbing
{
    /// <summary>The host side of PipeFittingAndAccessoryPressureDropUIDataItem.</summary>
    public class PipeFittingAndAccessoryPressureDropUIDataItemProxy : UIProxy
    {
    }
}
