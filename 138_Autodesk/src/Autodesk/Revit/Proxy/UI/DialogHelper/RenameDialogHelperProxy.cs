using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.DialogHelper
{
    /// <summary>The host side of RenameDialogHelper.</summary>
    public class RenameDialogHelperProxy : UIProxy
    {
    }
}
