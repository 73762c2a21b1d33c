using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.DialogOptions;

namespace Autodesk.Revit.DB.DialogOptions
{
    /// <summary>
    /// Options for the new plan view dialog; DialogOptionsBase owns the proxy.
    /// </summary>
    internal class NewPlanViewDialogOptions : DialogOptionsBase
    {
        internal NewPlanViewDialogOptions(object proxy)
            : base(proxy as NewPlanViewDialogOptionsProxy)
        {
        }

        /// <summary>
        /// bSelGrossBuilding is marshaled as a one-byte bool. The native proxy is built from every
        /// argument before the base constructor runs.
        /// </summary>
        internal NewPlanViewDialogOptions(Document pADoc, NewPlanViewDialog.ePlanViewType eViewType, [MarshalAs(UnmanagedType.U1)] bool bSelGrossBuilding, string windowTitle, uint helpId, string dialogIdDescriptor)
            : base(global::Module1.CreateNewPlanViewDialogOptionsProxy(pADoc, eViewType, bSelGrossBuilding, windowTitle, helpId, dialogIdDescriptor))
        {
        }

        internal NewPlanViewDialogOptionsProxy getProxyAsNewPlanViewDialogOptionsProxy()
        {
            // Returns null if the base proxy is of another type.
            return getProxy() as NewPlanViewDialogOptionsProxy;
        }
    }
}
