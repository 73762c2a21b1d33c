using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// The IExternalResourceUIServer will allow applications to show front end UI for External Extended Properties service.
    /// </summary>
    ///
    /// <remarks>
    /// It is assumed that host application has two buttons to initiate linking.
	/// 1. Revit->AddIn->External Tools->Link Revit Element to External Resources.  This button instantiates the External Extended Properties service and 
    ///    then calls ShowLinkDlg on all servers associated with the service.  This way, all available servers are presented in the dialog box. 
    /// 2. Right-click from Properties Manager -> Links and Extended Properties.  This button retrieves the specific External Extended Properties server 
    ///    from the selected parameter, and calls ShowLinkDlg on only the associated server.
    /// </remarks>     
    ///    
    internal interface IExtendedPropertiesUIServer : IExternalServer
    {
        /// <summary>
        /// Retrieve the UI server id. It matches the DB server Id that it manages UI for.
        /// </summary>
        System.Guid GetDBServerId();

         /// <summary>
        /// This function will be called by Revit UI to being the IExternalExtendedPropertiesUI servers to show the UI to give the user choice to link to the properties.
        /// Revit: For the application entry point Revit->AddIn->External Tools->External Link, ExtendedPropertiesLinkUIData.Property will be null, and and the list 
        /// of properties in the ExtendedPropertiesLinkUIData will be empty.  The list of selected properties will be set empty when returned.
        /// </summary>
        /// <param name="document">The Revit document that the data belongs to.</param>
        /// <param name="data">The properties to link the preview image to, retrieves the element to link to.</param>
        /// <returns>True to indicate the calling server is to do the linking, false if other servers are able to link.</returns>
        bool ShowLinkDlg(Document document, ExtendedPropertiesLinkUIData data);
    }
}
