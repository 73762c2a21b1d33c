/*
 * Resolves the environment for the add-in UI the same way as the data provider, but from
 * EnvironmentUIOverride. One set of startup options can therefore send the UI and the data to
 * different environments.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    public class AddinUIEnvironmentProvider : IAddinUIEnvironmentProvider
    {
        public AddinUIEnvironmentProvider(IRevitEnvironmentProvider revitEnvProvider,
            IOptions<StartupOptions> startupOptions)
        {
            Check.IsNotNull(revitEnvProvider, nameof(revitEnvProvider));
            Check.IsNotNull(startupOptions, nameof(startupOptions));

            var currentEnvFromRevit = revitEnvProvider.Current;
            var startupOptionsValue = startupOptions.Value;

            var envValue = currentEnvFromRevit.ToString();
                
            // A blank UI override is ignored even when OverrideEnvironment is set, and a non-blank
            // override is ignored when OverrideEnvironment is false.
            if (startupOptionsValue.OverrideEnvironment && !string.IsNullOrWhiteSpace(startupOptionsValue.EnvironmentUIOverride))
            {
                envValue = startupOptionsValue.EnvironmentUIOverride;
            }
            Current = Autodesk.Extensions.Enum<KnownEnvironment>.Parse(envValue);
        }

        public KnownEnvironment Current { get; }
    }
}
