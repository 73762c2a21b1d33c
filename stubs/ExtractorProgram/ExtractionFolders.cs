// Stand-in for the model extractor program's libraries: ExtractionFolders, the folders of an extraction.
namespace Autodesk.ExtractorUtility
{
    public class ExtractionFolders
    {
        public string ResourceFolder { get; set; } = System.IO.Path.GetTempPath();
    }
}
