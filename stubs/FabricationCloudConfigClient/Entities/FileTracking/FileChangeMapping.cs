// Stand-in for the fabrication cloud entities library: FileChangeMapping, a file a version changed, relative to the configuration folder.
namespace Autodesk.Fabrication.Common.Entities.FileTracking
{
    public class FileChangeMapping
    {
        public string Filename { get; set; }
    }
}
