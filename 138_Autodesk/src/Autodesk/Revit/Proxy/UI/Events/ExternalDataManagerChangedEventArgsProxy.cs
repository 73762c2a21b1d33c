using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of ExternalDataManagerChangedEventArgs.</summary>
    public class ExternalDataManagerChangedEventArgsProxy : UIProxy
    {
    }
}
