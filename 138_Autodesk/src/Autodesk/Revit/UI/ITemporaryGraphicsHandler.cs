using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Handles a command dispatched from an in-canvas command label or its child UI elements
    /// </summary>
    public interface ITemporaryGraphicsHandler : IExternalServer
    {
        /// <summary>
        /// Client can change the shape and enable state of the in-canvas control
        /// in this method, controlByValue parameter must be set to false in 
        /// callback to enable these changes, this callback is raised to act
        /// as an opportunity for the client to control the presentation of the 
        /// control before it is shown to the user. 
        /// </summary>
        /// <param name="data">object that stores callback data</param>
        void OnClick(TemporaryGraphicsCommandData data);
    }
}
