// Stand-in for the model extractor program's libraries: IndexJson, the extraction's index settings.
namespace Autodesk.ExtractorUtility
{
    public class IndexJson
    {
        public bool GeneratePropertyDB { get; set; }
    }
}
