/*
 * Fixes the environment for add-in data once, at construction. It takes the string form of Revit's
 * current environment, swaps in the data override when the startup options allow it, and parses
 * the result into a KnownEnvironment.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    public class AddinDataEnvironmentProvider : IAddinDataEnvironmentProvider
    {
        public AddinDataEnvironmentProvider(IRevitEnvironmentProvider revitEnvProvider,
            IOptions<StartupOptions> startupOptions)
        {
            Check.IsNotNull(revitEnvProvider, nameof(revitEnvProvider));
            Check.IsNotNull(startupOptions, nameof(startupOptions));

            var currentEnvFromRevit = revitEnvProvider.Current;
            var startupOptionsValue = startupOptions.Value;

            var envValue = currentEnvFromRevit.ToString();

            // The override applies only when OverrideEnvironment is true and
            // EnvironmentDataOverride is non-blank. For example, OverrideEnvironment true with an
            // override of "  " keeps Revit's own value.
            if (startupOptionsValue.OverrideEnvironment && !string.IsNullOrWhiteSpace(startupOptionsValue.EnvironmentDataOverride))
            {
                envValue = startupOptionsValue.EnvironmentDataOverride;
            }
            Current = Autodesk.Extensions.Enum<KnownEnvironment>.Parse(envValue);
        }

        public KnownEnvironment Current { get; }
    }
}
