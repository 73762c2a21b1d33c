/*
 * Plugs into Revit as a database-level application. On startup it hands one static
 * RebarInterfaceImpl instance to ReinforcementUtils.InitializeRebarInterface, and on shutdown it
 * only reports success.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ReinforcementUtilities
{   
    public class ReinforcementUtilitiesApp : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        private static RebarInterfaceImpl rebarInterface = new RebarInterfaceImpl();
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            ReinforcementUtils.InitializeRebarInterface(rebarInterface);

            return ExternalDBApplicationResult.Succeeded;
        }
    }
}
