using Autodesk.Revit.UI;
using Autodesk.NumberingUI.RevitCommandHandlers;
using NumberingUI.RevitCommandHandlers;

namespace Autodesk.NumberingUI
{
    /// <summary>
    /// The Numbering UI App, to register commands and shutdown events
    /// </summary>
    public class NumberingUIApp : IExternalApplication
    {
        Callback m_numberingUICallback;

        /// <summary>
        /// Revit command handler for numbering options
        /// </summary>
        RevitCommandHandler m_numberingOptionsCmdHandler = new NumberingOptionsCommandHandler();

        /// <summary>
        /// Revit command handler for numbering partition
        /// </summary>
        RevitCommandHandler m_numberingPartitionCmdHandler = new PartitionCommandHandler();

        /// <summary>
        /// Revit external application startup method,
        /// register necessary things to Revit and do some initializations
        /// </summary>
        /// <param name="uiApp">
        ///  passed-in UIControlledApplication object,
        ///  reference to Revit API interface object
        /// </param>
        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication uiApp)
        {
            // Both command handlers are registered before the callback is hooked in. OnShutdown
            // unregisters these same instances, so the fields must not be replaced in between.
            m_numberingOptionsCmdHandler.Register(uiApp);
            m_numberingPartitionCmdHandler.Register(uiApp);

            m_numberingUICallback = new Callback(uiApp.m_uiapplication);
            // The callback is handed to the shared numbering manager instance, and this field
            // keeps a reference to it for the app's lifetime.
            NumberingUIManager.GetInstance().RegisterExtCallback(m_numberingUICallback);

            return Result.Succeeded;
        }

        /// <summary>
        /// Release resource allocated (normally in onStart) and do some clean up jobs.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication uiApp)
        {
            m_numberingOptionsCmdHandler.Unregister(uiApp);
            m_numberingPartitionCmdHandler.Unregister(uiApp);
            return Result.Succeeded;
        }
    }
}
