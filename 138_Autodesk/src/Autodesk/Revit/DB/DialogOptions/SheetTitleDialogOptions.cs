/*
 * Wraps a sheet-title dialog proxy held by the base class. NewNumber and NewName are plain
 * auto-properties on the wrapper, start null and are not passed to the proxy.
 */
namespace Autodesk.Revit.DB.DialogOptions
{
    internal class SheetTitleDialogOptions : DialogOptionsBase
    {
        internal global::Autodesk.Revit.Proxy.DB.DialogOptions.SheetTitleDialogOptionsProxy getProxyAsSheetTitleDialogOptionsProxy()
        {
            return getProxy() as global::Autodesk.Revit.Proxy.DB.DialogOptions.SheetTitleDialogOptionsProxy;
        }

        internal SheetTitleDialogOptions(object proxy) : base(proxy as global::Autodesk.Revit.Proxy.DB.DialogOptions.SheetTitleDialogOptionsProxy)
        { }

        public string NewNumber { get; set; }

        public string NewName { get; set; }
    }
}
