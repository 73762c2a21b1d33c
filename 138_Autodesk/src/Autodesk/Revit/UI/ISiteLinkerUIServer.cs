using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An interface to extend Site Linker Management UI in Revit UI.
    /// Revit would call functions of this interface to display the UI controls. 
    /// </summary>
    internal interface ISiteLinkerUIServer :  Autodesk.Revit.DB.ExternalService.IExternalServer
    {
        /// <summary>
        /// Retrieve the UI server identity. It matches the DB server Id that it manages UI for.
        /// </summary>
        System.Guid GetDBServerId();

        /// <summary>
        /// This function will be called by Revit UI to show the site linker UI interface. 
        /// </summary>
        /// <param name="document">The Revit document that the data belongs to.</param>
        /// <param name="popSignin">The Boolean that indicates if Revit should open SignIn UI.</param>
        /// <param name="data">The Linked Site data.</param>
        bool ShowLinkDlg(Document document, bool popSignin, SiteLinkerUIData data);
    }
    
}
