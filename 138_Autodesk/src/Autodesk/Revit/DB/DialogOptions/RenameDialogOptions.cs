/*
 * Wraps a rename-dialog proxy object. Each constructor either takes an existing proxy or has
 * Module1 build one, and the base class keeps it for getProxy to return.
 */
using System;
namespace Autodesk.Revit.DB.DialogOptions
{
    internal class RenameDialogOptions : DialogOptionsBase
    {
        internal global::Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy getProxyAsRenameDialogOptionsProxy()
        {
            return getProxy() as global::Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy;
        }

        /// <summary>
        /// A proxy of any other type casts to null, and null is what the base receives.
        /// </summary>
        internal RenameDialogOptions(global::System.Object proxy) : base(proxy as global::Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy)
        { }
        /// <summary>
        /// helpId goes only to the new proxy; the three strings are also copied onto this wrapper's
        /// own properties.
        /// </summary>
        internal RenameDialogOptions(String oldName, String newName, uint helpId, String dialogIdDescriptor) : base(global::Module1.CreateRenameDialogOptionsProxy(oldName, newName, helpId, dialogIdDescriptor))
        {
            OldName = oldName;
            NewName = newName;
            DialogIdDescriptor = dialogIdDescriptor;
        }

        public String OldName { get; set; }

        /// <summary>The name proposed, and the name entered once the dialog is accepted.</summary>
        public String NewName { get; set; }
        internal RenameDialogOptions() : base(global::Module1.CreateRenameDialogOptionsProxy())
        { }
    }
}
