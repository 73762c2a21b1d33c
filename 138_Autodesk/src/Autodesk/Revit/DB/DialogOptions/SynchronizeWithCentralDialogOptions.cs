namespace Autodesk.Revit.DB.DialogOptions
{
    /// <summary>
    /// Wraps a synchronize-with-central dialog proxy. It is built only from a proxy handed in.
    /// </summary>
    internal class SynchronizeWithCentralDialogOptions : DialogOptionsBase
    {
        internal global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy getProxyAsSynchronizeWithCentralDialogOptionsProxy()
        {
            return getProxy() as global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy;
        }

        /// <summary>
        /// The cast turns a proxy of the wrong type into null without an error.
        /// </summary>
        internal SynchronizeWithCentralDialogOptions(object proxy) : base(proxy as global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy)
        { }
    }
}
