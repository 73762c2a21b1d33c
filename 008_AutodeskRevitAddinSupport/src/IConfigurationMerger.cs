/*
 * Declares building an IConfigurationRoot for a single key, or one merged root over all sources.
 */
using Microsoft.Extensions.Configuration;

namespace Autodesk.Revit.Addin.Support
{
    public interface IConfigurationMerger
    {
        IConfigurationRoot BuildConfiguration(string key);

        IConfigurationRoot BuildMergedConfiguration();
    }
}
