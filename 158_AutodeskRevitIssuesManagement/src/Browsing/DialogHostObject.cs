/*
 * COM-visible base for objects exposed to a dialog's web page. OnCancel and Close both ask the
 * dialog lookup to close whatever dialog is registered for this instance, passing the object
 * itself as the key. The constructor is protected, so only subclasses are created.
 */
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// ComVisible with an AutoDual class interface lets script call the public methods through COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class DialogHostObject
    {
        private readonly IBrowserDialogLookup _dialogLookup;

        protected DialogHostObject(IBrowserDialogLookup dialogLookup)
        {
            _dialogLookup = dialogLookup;
        }

        public void OnCancel()
        {
            Close();
        }

        public void Close()
        {
            _dialogLookup.Close(this);
        }
    }
}
