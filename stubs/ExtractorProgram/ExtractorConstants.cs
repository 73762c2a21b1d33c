// Stand-in for the model extractor program's libraries: ExtractorConstants, fixed names.
namespace Autodesk.ExtractorUtility
{
    public static class ExtractorConstants
    {
        public const string ObjectIdsJsonGz = "objects_ids.json.gz";
        public const string AimTokenScope = "data:read data:write";
    }
}
