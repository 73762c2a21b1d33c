// Stand-in for the steel host's managed API: an open drawing database.
using System;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class OpenDatabase : IDisposable
    {
        public UnitsSet Units { get; } = new UnitsSet();

        public void Dispose()
        {
        }

        /// <summary>The CAD database this steel database is opened on.</summary>
        public CADLink.Database.Database CADDatabase { get; set; }

        private readonly ExternalDb.UidDictionary m_uidDictionary = new ExternalDb.UidDictionary();

        public ExternalDb.UidDictionary getUidDictionary() => m_uidDictionary;

        /// <summary>Raised when an object is written to, changed in or erased from the drawing, or copied into it.</summary>
        public event System.EventHandler<CADLink.Database.DatabaseEventArgs> ObjectAppended;

        public event System.EventHandler<CADLink.Database.DatabaseEventArgs> ObjectModified;

        public event System.EventHandler<CADLink.Database.DatabaseEventArgs> ObjectErased;

        public event System.EventHandler<CADLink.Database.ObjectsTransferredEventArgs> ObjectsTransferred;

        internal void RaiseAppended(CADAccess.FilerObject obj) => ObjectAppended?.Invoke(this, new CADLink.Database.DatabaseEventArgs(CADDatabase, obj));

        internal void RaiseModified(CADAccess.FilerObject obj) => ObjectModified?.Invoke(this, new CADLink.Database.DatabaseEventArgs(CADDatabase, obj));

        internal void RaiseErased(CADAccess.FilerObject obj) => ObjectErased?.Invoke(this, new CADLink.Database.DatabaseEventArgs(CADDatabase, obj));

        internal void RaiseTransferred(CADAccess.FilerObject oldObj, CADAccess.FilerObject newObj) => ObjectsTransferred?.Invoke(this, new CADLink.Database.ObjectsTransferredEventArgs(CADDatabase, oldObj, newObj));

        /// <summary>The id of the object with the handle.</summary>
        public CADLink.Database.ObjectId getObjectIdFromHandle(string handle) => CADAccess.FilerObject.GetFilerObjectByHandle(handle)?.GetObjectId() ?? CADLink.Database.ObjectId.kNull;
    }
}
