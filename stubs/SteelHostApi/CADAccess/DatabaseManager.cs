// Stand-in for the steel host's CAD access API: opens model objects by id.
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class DatabaseManager
    {
        public static FilerObject Open(ObjectId id) => id == null ? null : FilerObject.Find(id.AsOldId());

        /// <summary>The id of the object's drawing representation (the object's own id here).</summary>
        public static ObjectId GetFilerObjectId(ObjectId reprId) => reprId;

        public static ObjectId GetReprId(FilerObject obj) => obj.GetObjectId();
    }
}
