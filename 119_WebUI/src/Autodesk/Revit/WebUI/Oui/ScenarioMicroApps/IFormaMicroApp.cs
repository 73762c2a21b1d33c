namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    /// <summary>
    /// Interface for micro apps.
    /// </summary>
    public interface IFormaMicroApp
    {
        /// <summary>
        /// Set up host controls between the microApp and the browser to be used for communication between the two sides of the OUI application domain
        /// </summary>
        void SetupMicroAppHosts();
    }
}
