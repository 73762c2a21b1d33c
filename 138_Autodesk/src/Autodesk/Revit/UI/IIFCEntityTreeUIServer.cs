using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The IIFCEntityTreeUIServer interface provides to show the IFC entity tree UI.
    /// </summary>
    public interface IIFCEntityTreeUIServer : IExternalServer
    {
        /// <summary>
        /// Called to show the IFC EntityTree UI dialog.
        /// </summary>
        /// <param name="data">Data is passed to UI server to display and change for IFC dialog box.</param>
        /// <returns>If user has done any changes to entity tree then return true, otherwise return false.</returns>
        bool ShowDialog(IFCExternalServiceUIData data);
    }
}
