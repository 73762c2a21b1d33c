/*
 * Holds the options of a dialog that asks for a name. The base class gets a native proxy, either
 * one that already exists or one Module1 makes from the help id, descriptor and character filter,
 * and this class keeps that filter and the entered Name beside it.
 */
using Autodesk.Revit.DB.StringUtil;
using Autodesk.Revit.Proxy.DB.DialogOptions;

namespace Autodesk.Revit.DB.DialogOptions
{
    internal class NameDialogOptions : DialogOptionsBase
    {
        /// <summary>
        /// Built this way, CharFilter and Name stay null.
        /// </summary>
        internal NameDialogOptions(object proxy)
            : base(proxy as NameDialogOptionsProxy)
        {
        }

        internal NameDialogOptions(uint helpId, string dialogIdDescriptor, CharFilter charFilter)
            : base(global::Module1.CreateNameDialogOptionsProxy(helpId, dialogIdDescriptor, charFilter))
        {
            DialogIdDescriptor = dialogIdDescriptor;
            CharFilter = charFilter;
        }

        /// <summary>The name shown, and the name entered once the dialog is accepted.</summary>
        public string Name { get; set; }

        internal CharFilter CharFilter { get; }

        internal NameDialogOptionsProxy getProxyAsNameDialogOptionsProxy()
        {
            return getProxy() as NameDialogOptionsProxy;
        }
    }
}
