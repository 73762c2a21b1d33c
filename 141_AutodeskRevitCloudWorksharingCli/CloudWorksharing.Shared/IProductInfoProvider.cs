namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// The product's name and release, as cloud worksharing requests announce them.
    /// </summary>
    public interface IProductInfoProvider
    {
        /// <summary>"ProductName/Build", the User-Agent of every request.</summary>
        string GetUserAgent();

        /// <summary>The release year; 0 when the release name holds none.</summary>
        int GetReleaseVersionYear();
    }
}
