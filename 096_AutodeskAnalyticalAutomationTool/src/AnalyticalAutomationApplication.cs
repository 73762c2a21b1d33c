using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// The add-in's start: registers its warning and gives the host the callback its
    /// analytical-automation commands call.
    /// </summary>
    public class AnalyticalAutomationApplication : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            FailureMessages.Register();
            AnalyticalAutomationService.RegisterCallback(new AnalyticalAutomationCallback());
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            AnalyticalAutomationService.RegisterCallback(null);
            DynamoScriptPlayer.Instance.Shutdown();
            return Result.Succeeded;
        }
    }
}
