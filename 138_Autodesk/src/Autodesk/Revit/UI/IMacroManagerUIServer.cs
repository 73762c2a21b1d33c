namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The IMacroManagerUIServer interface provides a method to bring up macro manager dialog UI.
    /// </summary>
    internal interface IMacroManagerUIServer : Autodesk.Revit.DB.ExternalService.IExternalServer
    {
        /// <summary>
        /// This method would be called by Revit to bring up Macro Manager dialog for users to create/edit/delete macros.
        /// </summary>
        /// <param name="data">The MacroManagerUIData contains data like document, external command data, name of the command to select, etc for the UI server to process.</param>
        /// <returns>If user making any change on the macros, this function should return true; otherwise, it should return false.</returns>
        /// <remarks>
        /// In the Macro Manager UI server, it may calls ExternalCommandData.GetMacroManagerData() to get the macro manager uiserver data like 
        /// macro roots, etc and uses this information to do UI server processing.
        /// Revit assumes that the UI server would modify and save the macro file(s) directly when users performing actions on macros.
        /// So Revit doesn't need to take any responsibilities on writing macro files.
        /// </remarks>
        bool ShowMacroManagerDialog(MacroManagerUIData data);
    }
}
