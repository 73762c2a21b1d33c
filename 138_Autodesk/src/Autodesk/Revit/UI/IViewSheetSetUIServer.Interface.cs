using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    ///The IViewSheetSetUIServer will allow Revit or external service server to show front end UIs (dialog).
    ///In the Revit implementation, the specific IViewSheetSetUIServer will be instantiated for each 
    ///IViewSheetSetServer that is launched.  
    /// </summary>
    internal interface IViewSheetSetUIServer : IExternalServer
    {
        /// <summary>
        /// This function will be called by Revit UI to being the IViewSheetSetUIServer servers to show 
        /// the UI to give the user choice to link to the properties. The dialog should be closed before return.
        /// </summary>
        /// <param name="document">The Revit document that the data belongs to.</param>
        /// <param name="data">Needed data for Show, data format defined by server.</param>
        /// <returns>Return true if modification made, otherwise return false.</returns>
        bool ShowDialog(Document document, ViewSheetSetUIData data);
    }
}
