/*
 * Identifies a permission on one element by pairing the base permission's GUID with an
 * OriginalElementId. Validity and equality need both parts to pass. Ordering compares the element
 * id first and falls back to the GUID. The binary form writes the element id before the base
 * fields, and deserialize reads them back in the same order. The hash is computed once and then
 * kept in mHashCode.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [DataContract(Name = "ElementPermissionId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ElementPermissionId : PermissionId, IComparable<ElementPermissionId>
    {
        [DataMember(Name = "OriginalElementId")]
        private OriginalElementId mOriginalElementId;
        /// <summary>
        /// Zero means the hash has not been computed yet; GetHashCode fills it on first use.
        /// </summary>
        private int mHashCode;

        public ElementPermissionId(GUIDValue guid, OriginalElementId originalElementId)
            : base(guid)
        {
            mOriginalElementId = originalElementId;
        }
        
        public ElementPermissionId(ElementPermissionId elemId)
            : base(elemId.mGuid)
        {
            mOriginalElementId = elemId.mOriginalElementId;
        }

        /// <summary>
        /// Default state that deserialize fills in: an invalid GUID and an invalid element id, so
        /// isValid returns false until then.
        /// </summary>
        public ElementPermissionId()
            : base(GUIDValue.Invalid)
        {
            mOriginalElementId = OriginalElementId.Invalid;
        }

        /// <summary>
        /// Overwrites both parts of this instance with those of other, where the copy constructor
        /// would build a new instance.
        /// </summary>
        public void assign(ElementPermissionId other)
        {
            GUIDValue = other.GUIDValue;
            mOriginalElementId = other.mOriginalElementId;
        }

        public override bool isValid()
        {
            return base.isValid() && mOriginalElementId.isValid();
        }

        public override string ToString()
        {
            return String.Format("ElementPermissionId({0},{1})",
                mOriginalElementId.ToString(),
                base.ToString());
        }

        public OriginalElementId OriginalElementId
        {
            get { return mOriginalElementId; }
        }

        public override void serialize(BinaryWriter writer)
        {
            mOriginalElementId.serialize(writer);
            base.serialize(writer);
        }

        public override void deserialize(BinaryReader reader)
        {
            mOriginalElementId.deserialize(reader);
            base.deserialize(reader);
        }

        #region IComparable<ElementPermissionId> members

        public int CompareTo(ElementPermissionId other)
        {
            if (other == null)
                return 1;

            int equality = mOriginalElementId.CompareTo(other.mOriginalElementId);
            if (equality != 0)
                return equality;

            return base.CompareTo(other);
        }
        #endregion IComparable<ElementPermissionId> members

        #region IComparable<PermissionId> members

        /// <summary>
        /// When other is also an ElementPermissionId, the element-aware comparison is used. For any
        /// other PermissionId only the base ordering applies.
        /// </summary>
        public override int CompareTo(PermissionId other)
        {
            if (other == null)
                return 1;

            ElementPermissionId otherElementId = other as ElementPermissionId;
            if (otherElementId != null)
            {
                return CompareTo(otherElementId);
            }

            return base.CompareTo(other);
        }
        #endregion IComparable<PermissionId> members

        public override bool Equals(Object obj)
        {
            var other = obj as ElementPermissionId;
            return (null == other
                    || !mOriginalElementId.Equals(other.mOriginalElementId)
                    || !base.Equals(other))
                ? false
                : true;
        }

        /// <summary>
        /// Mixes the two hashes with a pairing formula. With a base hash of 2 and an element hash
        /// of 3, the sum is 5, then 5*6/2+3 = 18, and the long is folded back to an int. A result
        /// of 0 is recomputed on every call, because 0 marks the cache as empty.
        /// </summary>
        public override int GetHashCode()
        {
            if (0 == mHashCode)
            {
                int baseHashCode = base.GetHashCode();
                int originalIdHashCode = mOriginalElementId.GetHashCode();
                long hashValue = baseHashCode + originalIdHashCode;
                hashValue = hashValue * (hashValue + 1) / 2 + originalIdHashCode;
                mHashCode = hashValue.GetHashCode();
            }
            return mHashCode;
        }

        public override Object Clone()
        {
            return new ElementPermissionId(this);
        }
    }
}
