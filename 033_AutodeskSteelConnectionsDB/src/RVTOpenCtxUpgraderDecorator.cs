/*
 * Wraps a document action so that it runs inside two nested ScopedReset scopes, one for
 * SteelModelSyncState.DuringOpen and one for DuringLinkProjectOpen, each built from a getter, a
 * setter and the value false.
 */
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    internal class RVTOpenCtxUpgraderDecorator : IUpgraderDecorator
    {
        public static System.Action<Document> GetUpgrader(System.Action<Document> act)
        {
            return (Document doc) =>
            {
                using (new ScopedReset<bool>(
                    () => SteelModelSyncState.DuringOpen,
                    (bool value) => SteelModelSyncState.DuringOpen = value, false))
                {
                    using (new ScopedReset<bool>(
                        () => SteelModelSyncState.DuringLinkProjectOpen,
                        (bool value) => SteelModelSyncState.DuringLinkProjectOpen = value, false))
                    {
                        // The using blocks dispose both scopes, inner first, whether act returns
                        // or throws.
                        act(doc);
                    }
                }
            };
        }
    }
}
