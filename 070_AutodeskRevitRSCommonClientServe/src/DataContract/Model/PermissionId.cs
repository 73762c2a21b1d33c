/*
 * Abstract base for permission ids, each wrapping a GUIDValue. Subclasses supply Clone; the base
 * provides validity, binary serialization, ordering, equality and hashing, all based only on the
 * GUID. Because Equals accepts any PermissionId, two instances of different subclasses holding the
 * same GUID are equal unless a subclass overrides Equals.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class represents a permission id.
    /// </summary>
    [DataContract(Name = "PermissionId", Namespace = CommonConstants.WcfNamespace)]
    public abstract class PermissionId : ISerializableData, IComparable<PermissionId>, ICloneable, IValidationCheck
    {
        [DataMember(Name = "Guid")]
        protected GUIDValue mGuid;

        #region ICloneable

        /// <summary>
        /// Each subclass decides how to copy itself; PermissionRecord relies on this to keep its
        /// own copies.
        /// </summary>
        public abstract object Clone();
        #endregion

        protected PermissionId(GUIDValue guid)
        {
            mGuid = guid;
        }

        /// <summary>
        /// A parameterless construction starts with an invalid GUID, so isValid is false until a
        /// GUID is set.
        /// </summary>
        protected PermissionId() : this (GUIDValue.Invalid) { }

        /// <summary>
        /// Return the GUID as a whole.
        /// </summary>
        public GUIDValue GUIDValue
        {
            get { return mGuid; }
            set { mGuid = value; }
        }

        public override string ToString()
        {
            return "PermissionId" + mGuid.ToString();
        }

        #region IValidationCheck

        public virtual bool isValid()
        {
            return mGuid.isValid();
        }
        #endregion

        #region ISerializableData

        /// <summary>
        /// Only the GUID is written; subclasses overriding this must keep deserialize reading the
        /// same fields in the same order.
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            mGuid.serialize(writer);
        }

        public virtual void deserialize(BinaryReader reader)
        {
            mGuid.deserialize(reader);
        }
        #endregion

        #region IComparable

        public virtual int CompareTo(PermissionId other)
        {
            if (other == null)
            {
                return 1;
            }
            return mGuid.CompareTo(other.GUIDValue);
        }
        #endregion

        #region Object Methods

        /// <summary>
        /// Compares only the GUID and ignores the runtime subclass.
        /// </summary>
        public override bool Equals(object obj)
        {
            PermissionId objAsPermId = obj as PermissionId;
            return ((null != objAsPermId) && (mGuid.Equals(objAsPermId.mGuid)));
        }

        public override int GetHashCode()
        {
            return mGuid.GetHashCode();
        }
        #endregion
    }
}
