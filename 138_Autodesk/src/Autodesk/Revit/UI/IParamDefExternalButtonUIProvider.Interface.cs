using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// Interface for providing external ui (button) mechanism for extension of ParameterProperties Dialog.
    /// </summary>
    /// <remarks>
    /// In the MEP Numbering/Partitioning world, Revit would reserve a Value parameter (callout button) for GUI.
    /// </remarks>

    internal interface IParamDefExternalButtonUIProvider
    {
        /// <summary>
        /// Revit would call this method for the selected Parameter in ParamDef tab for the implementor to display the UI 
        /// </summary>
        /// <param name="aDoc">Doc associated with the selected parameter.</param>
        /// <param name="elemId">ElemId associated with the selected parameter.</param>
        /// <param name="paramId">ParamId associated with the selected parameter.</param>
        bool OnClickedButton(Document aDoc, ElementId elemId, ElementId paramId);

        /// <summary>
        /// UpdaterId for the Provider.
        /// </summary>
        /// <returns>Updater Id for the Provider</returns>
        UpdaterId GetProviderId();

        /// <summary>
        /// Label for the Provider
        /// </summary>
        /// <returns>name of the provider</returns>
        string GetProviderName();
    }
}
