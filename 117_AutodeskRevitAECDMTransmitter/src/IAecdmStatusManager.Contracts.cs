using System.Threading.Tasks;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Status of cloud enablement for Unified Dataset
    /// </summary>
    public enum EnableFCCOption
    {
        /// <summary>
        /// Unknown status
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// enabled state
        /// </summary>
        Enabled = 0,

        /// <summary>
        /// disabled state
        /// </summary>
        Disabled = 1,
    }
    
    /// <summary>
    /// Contract on getting a model's aecdm status
    /// </summary>
    public interface IAecdmStatusManager
    {
        /// <summary>
        /// Retrieves the AECDM status for the specified model using the provided parameters.
        /// This method is useful for determining the AECDM status, which includes information about data integration status and projection naming conventions.
        /// </summary>
        /// <returns>AecdmStatusResult</returns>
        public Task<AecdmStatusResult> GetAecdmStatusAsync(string hubId, string projectId, string modelUrn,
            string region);
    }

    /// <summary>
    /// Retrieves the resDFM status (if enabled or disabled) for a given project URN using the specified region.
    /// An instance is disposable.
    /// </summary>
    public interface IFCCToggleOptionsFetcher : System.IDisposable
    {
        /// <summary>
        /// This method is useful for determining the toggled status in a specific region, which includes info when a revit project is enabled to test resDFM and revit-extractor for 1st party customer to dog-food.
        /// </summary>
        /// <returns>fcc toggle status result</returns>
        public Task<EnableFCCOption> GetFCCToggleStatusAsync(string projectId, string region);
    }
}
