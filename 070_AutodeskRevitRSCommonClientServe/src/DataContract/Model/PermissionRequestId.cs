/*
 * Wraps the GUID that identifies one permission request. Equality, hashing, ordering, validity and
 * the binary form all use only that GUID. Clone and the copy constructor produce a new instance
 * holding the same GUIDValue.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class represents a Guid for a permission request.
    /// </summary>
    [DataContract(Name = "PermissionRequestId", Namespace = CommonConstants.WcfNamespace)]
    public class PermissionRequestId : ISerializableData, IComparable<PermissionRequestId>, ICloneable
    {
        [DataMember(Name = "Guid")]
        private GUIDValue mGUID;

        /// <summary>
        /// A parameterless construction starts invalid, so isValid stays false until a real GUID is
        /// assigned through the constructor, the setter or deserialize.
        /// </summary>
        public PermissionRequestId() : this(GUIDValue.Invalid){}

        public PermissionRequestId(GUIDValue guid)
        {
            mGUID = guid;
        }

        /// <summary>
        /// Takes the other request's GUIDValue; a null argument throws.
        /// </summary>
        public PermissionRequestId(PermissionRequestId permReqId) 
            : this(permReqId.mGUID) { }

        /// <summary>
        /// Return the GUID value.
        /// </summary>
        public GUIDValue GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }

        public override string ToString()
        {
            return string.Format("PermissionRequestId({0})", mGUID.ToString());
        }

        #region ISerializableData

        public bool isValid()
        {
            return mGUID.isValid();
        }

        /// <summary>
        /// The binary form is the GUID alone, so deserialize reads back exactly what this writes.
        /// </summary>
        public void serialize(BinaryWriter writer)
        {
            mGUID.serialize(writer);
        }

        public void deserialize(BinaryReader reader)
        {
            mGUID.deserialize(reader);
        }
        #endregion

        #region IComparable

        /// <summary>
        /// A null argument sorts before this instance; otherwise the GUID order decides.
        /// </summary>
        public int CompareTo(PermissionRequestId other)
        {
            if (other == null)
            {
                return 1;
            }
            return mGUID.CompareTo(other.mGUID);
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            PermissionRequestId objAsPermReqId = obj as PermissionRequestId;
            return ((null != objAsPermReqId) && (mGUID.Equals(objAsPermReqId.mGUID)));
        }

        public override int GetHashCode()
        {
            return mGUID.GetHashCode();
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Clone goes through the copy constructor, so the clone is equal to the original but is a
        /// separate object.
        /// </summary>
        public object Clone()
        {
            return new PermissionRequestId(this);
        }
        #endregion
    }
}
