// Stand-in for the model extractor program's libraries: ConvertionOptions, where the extractor writes its logs.
namespace Autodesk.ExtractorUtility
{
    public static class ConvertionOptions
    {
        public static readonly string DEFAULT_LOG_PATH = System.IO.Path.GetTempPath();
    }
}
