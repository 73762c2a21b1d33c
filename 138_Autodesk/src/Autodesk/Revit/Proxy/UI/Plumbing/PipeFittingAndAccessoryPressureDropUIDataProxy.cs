using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Plumbing
{
    /// <summary>The host side of PipeFittingAndAccessoryPressureDropUIData.</summary>
    public class PipeFittingAndAccessoryPressureDropUIDataProxy : UIProxy
    {
    }
}
