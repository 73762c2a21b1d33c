using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Lightweight copy of a "King" Element Permission Record.  Stores the
    /// element ID.  Currently, ids based on uniqueIds.
    /// </summary>
    [DataContract(
       Name = "KingElementSnapshot",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class KingElementSnapshot
       : IComparable<KingElementSnapshot>, ISerializableData
    {
        public KingElementSnapshot( ElementPermissionId kingElementPermId,
                                    ElementId elementId )
        {
            // Both ids are cloned so the snapshot does not share them with the caller.
            mElementPermId = kingElementPermId.Clone() as ElementPermissionId;
            mElementId = elementId.Clone() as ElementId;
        }

        /// <summary>
        /// For snapshots of elements without geometry, use the short constructor.
        /// </summary>
        public KingElementSnapshot( ElementPermissionId kingElementPermId )
        {
            mElementPermId = kingElementPermId.Clone() as ElementPermissionId;
            // The empty ElementId marks a snapshot that has only a permission id.
            mElementId = new ElementId();
        }

        /// <summary>
        /// Parameter-less constructor required for serialization.
        /// </summary>
        public KingElementSnapshot()
        {
            mElementPermId = new ElementPermissionId();
            mElementId = new ElementId();
        }

        /// <summary>
        /// King Permission of this element snapshot.
        /// </summary>
        public ElementPermissionId KingElementPermId
        {
            get { return mElementPermId; }
        }
        [DataMember(Name = "KingElementPermId")]
        private ElementPermissionId mElementPermId;

        /// <summary>
        /// A specification of the associated element: EmptyNull for a long,
        /// incomplete snapshot; GUID Id for a snapshot of a "soft" element without
        /// geometry of its own, for which the Permission Id alone is not enough
        /// for Requests among different clients, since different client may assign 
        /// them to different PVW ids.
        /// </summary>
        public ElementId ElementId
        {
            get { return mElementId; }
        }
        [DataMember(Name = "ElementId")]
        private ElementId mElementId;

        public override string ToString()
        {
            return string.Format( "KingElementSnapshot({0},{1})", mElementPermId.ToString(), mElementId.ToString() );
        }

        public int CompareTo(KingElementSnapshot other)
        {
            if (other == null)
            {
                return 1;
            }

            // Ordered by permission id, then by element id.
            int result = mElementPermId.CompareTo( other.mElementPermId );
            if (result == 0)
            {
                result = mElementId.CompareTo( other.mElementId );
            }
            return result;
        }

        public override bool Equals(Object obj)
        {
            KingElementSnapshot rhs = obj as KingElementSnapshot;

            return rhs != null
                && mElementPermId.Equals(rhs.mElementPermId)
                && mElementId.Equals(rhs.mElementId);
        }

        public override int GetHashCode()
        {
            // Only the permission id is hashed; this stays consistent with Equals, which compares
            // it too.
            return mElementPermId.GetHashCode();
        }

        public void serialize(BinaryWriter writer)
        {
            // Permission id first, then element id; deserialize reads the same order.
            mElementPermId.serialize( writer );
            mElementId.serialize( writer );
        }

        public void deserialize(BinaryReader reader)
        {
            mElementPermId.deserialize( reader );
            mElementId.deserialize( reader );
        }
    }
}
