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

        public static void GetModelObjectIds(out ObjectId[] ids, ClassTypeFilter filter, bool reserved = false)
        {
            ids = null;
            GetModelObjectIds(ref ids, filter);
        }

        /// <summary>The ids of the current drawing's model objects the filter accepts.</summary>
        public static void GetModelObjectIds(ref ObjectId[] ids, ClassTypeFilter filter)
        {
            var list = new System.Collections.Generic.List<ObjectId>();
            foreach (FilerObject obj in DocumentManagement.DocumentManager.GetCurrentDocument().CurrentCADDatabase.Objects)
                if (obj.IsInDb && filter.Accepts(obj))
                    list.Add(obj.GetObjectId());
            ids = list.ToArray();
        }

        /// <summary>The ids of the database's model objects the filter accepts.</summary>
        public static void GetModelObjectIds(ref ObjectId[] ids, ClassTypeFilter filter, CADLink.Database.Database database)
        {
            var list = new System.Collections.Generic.List<ObjectId>();
            foreach (FilerObject obj in database.Objects)
                if (obj.IsInDb && filter.Accepts(obj))
                    list.Add(obj.GetObjectId());
            ids = list.ToArray();
        }
    }
}
