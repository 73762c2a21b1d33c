using System;
using Autodesk.Revit.Proxy.UI.DialogHelper;

namespace Autodesk.Revit.UI.DialogHelper
{
    public class RenameDialogHelper : IDisposable
    {
        internal RenameDialogHelperProxy m_proxy;

        internal RenameDialogHelper(object proxy)
        {
            m_proxy = proxy as RenameDialogHelperProxy;
        }

        internal RenameDialogHelperProxy getProxy() => m_proxy;

        /// <summary>Checks the entered name: it is refused when blank or when it holds a control character.</summary>
        internal static bool TrySaveAndValidate(Autodesk.Revit.DB.DialogOptions.RenameDialogOptions options) =>
            options != null && !string.IsNullOrWhiteSpace(options.NewName) && !System.Linq.Enumerable.Any(options.NewName, char.IsControl);

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
