/*
 * Abstract base for permission information owned by a user. It holds the owner UserId and leaves
 * the grant date and cloning to subclasses. Validity, binary serialization, ordering, equality and
 * hashing in the base all use only the owner.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class represents a permission info.
    /// </summary>
    [DataContract(Name = "PermissionInfo", Namespace = CommonConstants.WcfNamespace)]
    public abstract class PermissionInfo : ISerializableData, IComparable<PermissionInfo>, ICloneable
    {
        [DataMember(Name = "UserId")]
        protected UserId mUserId;

        /// <summary>
        /// Each subclass stores its own grant date; PermissionRecord.isDeleted reads it to detect a
        /// deleted permission.
        /// </summary>
        public abstract EpisodeId GrantDate { get; set; }

        #region ICloneable

        public abstract Object Clone();
        #endregion

        protected PermissionInfo(UserId owner)
        {
            mUserId = owner;
        }

        /// <summary>
        /// Copies only the owner; a subclass copy constructor must copy its own fields, such as the
        /// grant date.
        /// </summary>
        protected PermissionInfo(PermissionInfo permInfo)
            : this(permInfo.mUserId)
        {
        }
        
        protected PermissionInfo() : this(UserId.Unassigned){}

        public UserId Owner
        {
            get { return mUserId; }
            set { mUserId = value; }
        }

        #region IValidationCheck

        public virtual bool isValid()
        {
            return mUserId.isValid();
        }
        #endregion

        #region ISerializableData

        /// <summary>
        /// Writes only the owner; subclass overrides add their fields, and deserialize must read
        /// them back in the same order.
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            mUserId.serialize(writer);
        }

        public virtual void deserialize(BinaryReader reader)
        {
            mUserId.deserialize(reader);
        }
        #endregion

        #region IComparable

        /// <summary>
        /// A null argument sorts before this instance; otherwise owners decide, so two infos with
        /// the same owner compare as equal whatever their grant dates.
        /// </summary>
        public virtual int CompareTo(PermissionInfo other)
        {
            if (other == null)
            {
                return 1;
            }
            return mUserId.CompareTo(other.mUserId);
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            PermissionInfo objAsPermissionInfo = obj as PermissionInfo;
            return ((null != objAsPermissionInfo) && (mUserId.Equals(objAsPermissionInfo.mUserId)));
        }

        public override int GetHashCode()
        {
            return mUserId.GetHashCode();
        }
        #endregion
    }
}
