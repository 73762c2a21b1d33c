/*
 * The switch and the two environment override strings read by the data and UI environment
 * providers.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    public class StartupOptions
    {
        public bool OverrideEnvironment { get; set; }

        public string EnvironmentDataOverride { get; set; }

        public string EnvironmentUIOverride { get; set; }

    }
}
