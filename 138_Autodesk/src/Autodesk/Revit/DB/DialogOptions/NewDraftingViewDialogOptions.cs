using Autodesk.Revit.Proxy.DB.DialogOptions;

namespace Autodesk.Revit.DB.DialogOptions
{
    /// <summary>
    /// Options for the new drafting view dialog; DialogOptionsBase owns the proxy.
    /// </summary>
    internal class NewDraftingViewDialogOptions : DialogOptionsBase
    {
        internal NewDraftingViewDialogOptions(object proxy)
            : base(proxy as NewDraftingViewDialogOptionsProxy)
        {
        }

        /// <summary>
        /// All arguments go to native proxy creation before the base constructor runs.
        /// </summary>
        internal NewDraftingViewDialogOptions(Document pADoc, View pDBView, string title, uint helpId, string dialogIdDescriptor)
            : base(global::Module1.CreateNewDraftingViewDialogOptionsProxy(pADoc, pDBView, title, helpId, dialogIdDescriptor))
        {
        }

        internal NewDraftingViewDialogOptionsProxy getProxyAsNewDraftingViewDialogOptionsProxy()
        {
            // Yields null when the base proxy is not a drafting view options proxy.
            return getProxy() as NewDraftingViewDialogOptionsProxy;
        }
    }
}
