// Stand-in for the CAD host's data-model API: DialogOptions.DialogOptionsBase.
namespace Autodesk.Revit.DB.DialogOptions
{
    public class DialogOptionsBase : APIObject
    {
        public DialogOptionsBase(object proxy) => m_proxy = proxy;

        /// <summary>The dialog's title; blank for the dialog's own.</summary>
        public string WindowTitle { get; set; }

        /// <summary>The help topic of the dialog.</summary>
        public string DialogIdDescriptor { get; set; }

        /// <summary>The window the dialog belongs to; zero for the host's main window.</summary>
        public System.IntPtr ParentHwnd { get; set; }

        public System.IntPtr GetParentHwnd() => ParentHwnd;
    }
}
