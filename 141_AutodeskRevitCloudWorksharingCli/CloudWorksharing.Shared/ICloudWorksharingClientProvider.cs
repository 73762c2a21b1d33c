namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// Provides a client of one cloud worksharing service for each region, created once per region.
    /// </summary>
    public interface ICloudWorksharingClientProvider<T>
    {
        T GetClient(string region);
    }
}
