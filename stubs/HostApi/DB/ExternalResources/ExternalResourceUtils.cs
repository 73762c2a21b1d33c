// Stand-in for the CAD host's data-model API: ExternalResourceUtils.
namespace Autodesk.Revit.DB
{
    public static class ExternalResourceUtils
    {
        /// <summary>Key-based tables stay visible when their source is gone; links and images need their file.</summary>
        public static bool IsTypeVisibleIfSourceNotFound(ExternalResourceType type) =>
            type == ExternalResourceTypes.BuiltInExternalResourceTypes.KeynoteTable ||
            type == ExternalResourceTypes.BuiltInExternalResourceTypes.AssemblyCodeTable;
    }
}
