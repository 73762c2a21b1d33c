using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.DialogHelper
{
    /// <summary>The host side of NameDialogHelper.</summary>
    public class NameDialogHelperProxy : UIProxy
    {
    }
}
