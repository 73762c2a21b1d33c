/*
 * Revit add-in entry point: on startup it creates six command binding objects, passes each one the
 * controlled application, and holds them in a list owned by this object. Shutdown does nothing and
 * reports success.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using RouteAnalysisUI.Commands;

namespace RouteAnalysisUI
{
    public class RouteAnalysisUIApplication : IExternalApplication
    {
        // Keep the bindings in a list and never let them go out of scope
        private List<AnalysisCmdBinding> CommandBindings { get; } = new List<AnalysisCmdBinding>();

        public Result OnShutdown(UIControlledApplication application)
        {
            // Nothing is released here, and the bindings stay referenced by the list.
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            CommandBindings.Add(new MultiplePathsCmd(application));
            CommandBindings.Add(new OneWayIndicatorCmd(application));
            CommandBindings.Add(new PeopleContentCmd(application));
            CommandBindings.Add(new SpatialGridCmd(application));
            CommandBindings.Add(new RouteAnalysisSettingsCmd(application));
            CommandBindings.Add(new DebugDistanceMapModeCmd(application));
            
            return Result.Succeeded;
        }
    }
}
