/*
 * Pairs a permission id with its permission info as one record. Every input object is cloned on
 * the way in, through both constructors and the PermInfo setter, so a record does not share those
 * objects with the caller. The KnownType attributes list the subclasses the contract serializer
 * can put in the two abstract-typed fields. Ordering and hashing use only the id, while Equals
 * also compares the info.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class represents a permission record.
    /// </summary>
    [DataContract(Name = "PermissionRecord", Namespace = CommonConstants.WcfNamespace)]
    [KnownType(typeof(ElementPermissionId))]
    [KnownType(typeof(ElementPermissionInfo))]
    [KnownType(typeof(ElementPermissionInfoExt))]
    [KnownType(typeof(WorksetPermissionInfo))]
    [KnownType(typeof(WorksetPermissionId))]
    public class PermissionRecord : ISerializableData, IComparable<PermissionRecord>, ICloneable
    {
        [DataMember(Name = "PermElemId")]
        private PermissionId mPermId;
        [DataMember(Name = "PermInfo")]
        private PermissionInfo mPermInfo;

        /// <summary>
        /// Leaves both fields null; isValid, ToString, serialize and deserialize all call members
        /// of both fields, so they need the fields filled first.
        /// </summary>
        public PermissionRecord() { }

        /// <summary>
        /// Both arguments are cloned, so later changes to them do not reach this record; a null
        /// argument throws.
        /// </summary>
        public PermissionRecord(PermissionId permElemId, PermissionInfo permInfo)
        {
            mPermId = permElemId.Clone() as PermissionId;
            mPermInfo = permInfo.Clone() as PermissionInfo;
        }

        public PermissionRecord(PermissionRecord permRd)
        {
            mPermId = permRd.mPermId.Clone() as PermissionId;
            mPermInfo = permRd.mPermInfo.Clone() as PermissionInfo;
        }

        /// <summary>
        /// Returns the stored id itself, not a copy, so changes to it affect this record.
        /// </summary>
        public PermissionId PermElementId
        {
            get { return mPermId; }
        }

        public PermissionInfo PermInfo
        {
            get { return mPermInfo; }
            // Stores a clone of the value; a null value throws.
            set { mPermInfo = value.Clone() as PermissionInfo; }
        }

        #region IValidationCheck

        public bool isValid()
        {
            return mPermId.isValid() && mPermInfo.isValid();
        }
        #endregion

        public override string ToString()
        {
            return string.Format("PermissionRecord({0},{1})", mPermId.ToString(), mPermInfo.ToString());
        }

        #region ISerializableData

        public void serialize(BinaryWriter writer)
        {
            mPermId.serialize(writer);
            mPermInfo.serialize(writer);
        }

        /// <summary>
        /// Fills the existing id and info in place, so the record must already hold instances of
        /// the right subclasses before reading.
        /// </summary>
        public void deserialize(BinaryReader reader)
        {
            mPermId.deserialize(reader);
            mPermInfo.deserialize(reader);
        }
        #endregion

        #region IComparable

        /// <summary>
        /// Orders by id only, so two records with the same id and different info compare as 0 yet
        /// are unequal under Equals.
        /// </summary>
        public int CompareTo(PermissionRecord other)
        {
            if (other == null)
            {
                return 1;
            }
            return mPermId.CompareTo(other.PermElementId);
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            PermissionRecord objAsPermRecord = obj as PermissionRecord;
            return ((null != objAsPermRecord) && (mPermId.Equals(objAsPermRecord.mPermId)) && (mPermInfo.Equals(objAsPermRecord.mPermInfo)));
        }

        public override int GetHashCode()
        {
            return (mPermId.GetHashCode());
        }
        #endregion

        #region ICloneable

        public object Clone()
        {
            return new PermissionRecord(this);
        }
        #endregion

        /// <summary>
        /// A record counts as deleted when its info's grant date equals the special
        /// DeletedFromCentralEpisodeId.
        /// </summary>
        public bool isDeleted()
        {
            return (PermInfo.GrantDate.Equals(EpisodeId.DeletedFromCentralEpisodeId));
        }        
    }
}
