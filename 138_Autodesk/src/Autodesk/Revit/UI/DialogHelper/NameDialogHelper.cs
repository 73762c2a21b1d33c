using System;
using Autodesk.Revit.Proxy.UI.DialogHelper;

namespace Autodesk.Revit.UI.DialogHelper
{
    public class NameDialogHelper : IDisposable
    {
        internal NameDialogHelperProxy m_proxy;

        internal NameDialogHelper(object proxy)
        {
            m_proxy = proxy as NameDialogHelperProxy;
        }

        internal NameDialogHelperProxy getProxy() => m_proxy;

        /// <summary>Checks the entered name: it is refused when blank or when it holds a control character.</summary>
        internal static bool TrySaveAndValidate(Autodesk.Revit.DB.DialogOptions.NameDialogOptions options) =>
            options != null && !string.IsNullOrWhiteSpace(options.Name) && !System.Linq.Enumerable.Any(options.Name, char.IsControl);

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
