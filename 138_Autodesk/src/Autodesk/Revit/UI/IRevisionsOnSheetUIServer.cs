using Autodesk.Revit.DB.ExternalService;
using System;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// The IRevisionsOnSheetUIServer interface provides a method to bring up a "rich text" dialog
    /// and send it back to Revit source code.
    /// </summary>
    [Obsolete("This is deprecated in Revit 2027 and may be removed in a future version of Revit.")]
    public interface IRevisionsOnSheetUIServer : IExternalServer
    {
        /// <summary>
        /// This method would be called by Revit source code and pop up a "rich text" dialog to specify
		/// the newly selected IRevisionsOnSheetDetailedUIProvider that was selected in the "Options"
		/// property dialog.
        /// </summary>
        /// <param name="data">The data passed to the UI server.</param>
        /// <returns>Returns a boolean, please refer to the test file(RevisionsOnSheet_Dlg.py) for specifics</returns>
        [Obsolete("This is deprecated in Revit 2027 and may be removed in a future version of Revit.")]
        bool ShowDialog(RevisionsOnSheetUIServiceData data);
    }
}
