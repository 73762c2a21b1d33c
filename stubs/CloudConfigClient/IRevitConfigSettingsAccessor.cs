// Stand-in for the cloud configuration client library: IRevitConfigSettingsAccessor, where the configuration's text comes from.
using System.Threading.Tasks;

namespace Autodesk.Revit.Config.Client
{
    public interface IRevitConfigSettingsAccessor
    {
        /// <summary>Where the configuration is read from (an address or a file path).</summary>
        string Source { get; }

        Task<string> ReadAsync();
    }
}
