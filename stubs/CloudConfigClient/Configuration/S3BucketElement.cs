// Stand-in for the cloud configuration client library: S3BucketElement, a region's model-data storage bucket in config.json.
namespace Autodesk.Revit.Config.Client.Configuration
{
    public class S3BucketElement
    {
        /// <summary>The storage region's system name; "c:\\" sends to the local storage service.</summary>
        public string Region { get; set; }

        public string Name { get; set; }
    }
}
