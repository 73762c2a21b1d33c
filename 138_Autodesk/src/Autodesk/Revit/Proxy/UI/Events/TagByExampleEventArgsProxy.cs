using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of TagByExampleEventArgs.</summary>
    public class TagByExampleEventArgsProxy : UIProxy
    {
    }
}
