// Stand-in for the cloud configuration client library: RevitConfigSettingsFileAccessor, which reads config.json from a file.
using System.IO;
using System.Threading.Tasks;

namespace Autodesk.Revit.Config.Client
{
    internal class RevitConfigSettingsFileAccessor : IRevitConfigSettingsAccessor
    {
        public RevitConfigSettingsFileAccessor(string path) => Source = path;

        public string Source { get; }

        public Task<string> ReadAsync() => File.ReadAllTextAsync(Source);
    }
}
