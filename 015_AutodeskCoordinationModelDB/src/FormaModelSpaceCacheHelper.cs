/*
 * Looks up a per-application cache service through the document's Application and, keyed by a data
 * source string, stores and reads back a model-space snapshot and a transform, or clears both.
 * Each helper first rejects a null document or an empty key, returning nothing, null or false. A
 * missing Application or service is absorbed by null-conditional calls rather than thrown.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaData;

namespace Autodesk.CoordinationModelDB
{
    internal static class FormaModelSpaceCacheHelper
    {
        internal static void WriteSnapshot(Document doc, string dataSource, FormaModelSpaceSnapshot snapshot)
        {
            if (string.IsNullOrEmpty(dataSource) || doc == null)
                return;

            var provider = doc.Application
                ?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            provider?.SetSnapshot(dataSource, snapshot);
        }

        internal static FormaModelSpaceSnapshot ReadSnapshot(Document doc, string dataSource)
        {
            FormaModelSpaceSnapshot snapshot = null;
            if (string.IsNullOrEmpty(dataSource) || doc == null)
                return snapshot;

            var provider = doc.Application
                ?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            // The out argument is written only when the provider exists, so a missing service
            // leaves the initial null in place.
            provider?.TryGetSnapshot(dataSource, out snapshot);
            return snapshot;
        }

        internal static void WriteTransform(Document doc, string dataSource, Transform transform)
        {
            // A null transform is dropped here, whereas WriteSnapshot forwards a null snapshot to
            // the provider.
            if (string.IsNullOrEmpty(dataSource) || doc == null || transform == null)
                return;

            var provider = doc.Application
                ?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            provider?.SetTransform(dataSource, transform);
        }

        internal static bool TryGetTransform(Document doc, string dataSource, out Transform transform)
        {
            transform = null;
            if (string.IsNullOrEmpty(dataSource) || doc == null)
                return false;

            var provider = doc.Application
                ?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            // Short-circuiting keeps transform null and returns false when no provider is found.
            return provider != null && provider.TryGetTransform(dataSource, out transform);
        }

        internal static void Clear(Document doc, string dataSource, bool writeCache=false)
        {
            if (string.IsNullOrEmpty(dataSource) || doc == null)
                return;

            var provider = doc.Application
                ?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            // The writeCache flag is passed through unchanged.
            provider?.Clear(dataSource, writeCache);
        }

    }
}
