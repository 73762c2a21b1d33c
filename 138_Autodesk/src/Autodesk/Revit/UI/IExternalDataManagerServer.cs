using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// An interface to extend external data manager well in Revit UI. Revit would call functions of this interface to communicate with Revit UI side.
    /// </summary>
    /// <remarks>This interface is supported only for Revit intenal. Do NOT derive the classes which are derived from this interface other than Revit extenal data manager.
    /// It may be enhanced in the future. You understand what you do now.
    /// </remarks>
    public interface IExternalDataManagerServer : IExternalServer
    {
        /// <summary>
        /// Retrieve the title to manage external data.
        /// </summary>
        /// <returns>The title of this external data manager.</returns>
        string GetTitle();

        /// <summary>
        /// Return the collection of external data information. Revit will show them in the external data manager window 
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <returns>Collection of external data information.</returns>
        IList<ExternalDataManagerDataItem> GetData(Document document);

        /// <summary>
        /// Return the command information which is commands for adding file(s) for this external data manager.
        /// </summary>
        /// <returns>Collection of external data manager command information that is used for adding file(s).</returns>
        IList<ExternalDataManagerCommandId> GetCommandsForAdd();

        /// <summary>
        /// Revit calls this function to invoke multiple commands when a user clicks command buttons.
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <param name="commandId">Revit passes a command data to detect which command should be invoked.</param>
        /// <param name="dataIds">Revit passes the selected external data to be processed by command.</param>
        void OnCommand(Document document, ExternalDataManagerCommandId commandId, IList<ExternalDataManagerDataItemId> dataIds);

        /// <summary>
        /// Revit calls this function when report selection change,or when the document changed.
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <param name="commandId">Revit passes a command data to detect which command should be invoked.</param>
        /// <param name="dataIds">Revit passes the selected external data that command would be processed.</param>
        /// <returns>The command's enabling state. If it is true then Revit will enable that command. Otherwise Revit disables the command.</returns>
        bool IsCommandEnabled(Document document, ExternalDataManagerCommandId commandId, IList<ExternalDataManagerDataItemId> dataIds);

        /// <summary>
        /// Revit calls this function when preview dialog is opened.
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <param name="dataId">Revit identifies the external data that Revit determines to show the image on the preview dialog.</param>
        /// <returns>The bitmap that is for showing in the preview dialog box.</returns>
        IntPtr GetPreviewImage(Document document, ExternalDataManagerDataItemId dataId);

        /// <summary>
        /// Revit calls this function when preview dialog is opened.
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <param name="dataId">Revit identifies the external data that Revit determines to show the image on the preview dialog</param>
        /// <returns>The image file name that is used for showing in the preview dialog box.</returns>
        string GetPreviewImageFile(Document document, ExternalDataManagerDataItemId dataId);

        /// <summary>
        /// Retrieves the tools for client functions provided by external resource.
        /// Example; browse content by client.
        /// Revit determines to show one or more buttons in the External Data Manager UI dialog.
        /// </summary>
        /// <param name="document">The currently active document.</param>
        /// <returns>The list of external data manager command information that is used for calling client functions.</returns>
        IList<ExternalDataManagerTool> GetContentTools(Document document);

        /// <summary>
        /// Determine whether the external data manager will be enabled, when it is in the Family Document.
        /// </summary>
        /// <returns>Returns a boolean indicating whether the external data manager will be enabled, when it is in the Family Document.</returns>
        bool IsEnabledInFamilyDocuments();
    }
}
