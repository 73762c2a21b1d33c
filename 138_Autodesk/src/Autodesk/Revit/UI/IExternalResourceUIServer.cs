using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// The IExternalResourceUIServer will allow applications to show front end UI for ExternalResource service.
    /// </summary>
    ///
    /// <remarks>
    ///     Revit -> AddIn -> External Tools -> Manage Image Libraries -> "Collection" Tab
    ///         AddItem, removeItem, sync mutiple item with each manageLink_IL.pyServer, 
    ///     Revit -> AddIn -> External Tools -> Link Revit Element to External Resources ->  "Collection" Tab
    ///         AddItem, removeItem, sync one item with specific manageLink_IL.pyServer
    ///     Revit -> Manage 
    ///         Family Category 
    ///             Parameter properties,  when select photo tyle. Edit "Image library" from toolbar
    ///                 AddItem, removeItem, sync one item with specific manageLink_IL.pyServer
    ///         Component
    ///             Select the part of the compound component, "Properties"  
    ///                 If the part is linkable, the field will be displayed. Click the popup button to launch the External ExtendedProperties dialog.
    /// 
    /// In the Revit implementation, the specific IExternalResourceUIServer will be instantiated for each IExternalResourceServer
    /// that is launched.  
    /// </remarks>
    ///     
    public interface IExternalResourceUIServer : IExternalServer
    {
        /// <summary>
        /// Retrieve the UI server id. It matches the DB server Id that it manages UI for.
        /// </summary>
        System.Guid GetDBServerId();

        /// <summary>
        /// This function will be called by Revit UI after the server finish the load resource options.
        /// The server would need to save it's own information about the loaded resource and check if 
        /// there's any further action needed.
        /// </summary>
        /// <param name="document">The Revit document that the data belongs to.</param>
        /// <param name="loadData">The resource load records.</param>
        void HandleLoadResourceResults(Document document, IList<ExternalResourceLoadData> loadData);

        /// <summary>
        /// This function will called by Revit UI after user finish the brows option on External Resource Setting UI.
        /// The server would need to save the setting selected for the resource.
        /// </summary>
        /// <param name="resultType">The browsing item result of user action.</param>
        /// <param name="browsingItemPath">The browsing resource item path</param>
        void HandleBrowseResult(ExternalResourceUIBrowseResultType resultType, string browsingItemPath);

    }
}
