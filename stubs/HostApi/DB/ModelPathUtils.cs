// Stand-in for the CAD host's data-model API: ModelPathUtils, conversions between model paths and the paths users see.
namespace Autodesk.Revit.DB
{
    public static class ModelPathUtils
    {
        /// <summary>A one-way hash of the document's path name (for analytics that must not see the path).</summary>
        public static string HashDocumentPathName(Document document)
        {
            string path = (document?.PathName ?? string.Empty).ToLowerInvariant();
            byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(path));
            return System.Convert.ToHexString(hash);
        }

        public static string ConvertModelPathToUserVisiblePath(ModelPath path) =>
            (path ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "path")).UserVisiblePath;

        /// <summary>A server path ("RSN://server/folder/model.rvt") or a file path.</summary>
        public static ModelPath ConvertUserVisiblePathToModelPath(string path) =>
            IsValidUserVisibleFullServerPath(path) ? new ModelPath(path) : new FilePath(path);

        public static ModelPath ConvertCloudGUIDsToCloudPath(string region, System.Guid projectGuid, System.Guid modelGuid) =>
            new ModelPath(region, projectGuid, modelGuid);

        public static bool IsValidUserVisibleFullServerPath(string path) =>
            path != null && path.StartsWith("RSN://", System.StringComparison.OrdinalIgnoreCase) && path.IndexOf('/', 6) > 6 && !path.EndsWith("/");
    }
}
