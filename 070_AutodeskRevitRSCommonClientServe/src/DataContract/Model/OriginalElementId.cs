/*
 * Value type wrapping an integer element id, where any value of zero or more counts as valid and
 * -1 marks the invalid id. Its binary form is just the 4-byte integer, and equality, hashing and
 * ordering all come straight from that integer. Because it is a struct, default(OriginalElementId)
 * holds 0 and therefore reports itself valid.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class represents a generic element id.
    /// </summary>
    [DataContract(Name = "OriginalElementId", Namespace = CommonConstants.WcfNamespace)]
    public struct OriginalElementId : ISerializableData, IComparable<OriginalElementId>
    {
        /// <summary>
        /// The values that isValid tests against: ids below firstId, such as invalidId, are
        /// invalid.
        /// </summary>
        public const int invalidId = -1;
        public const int firstId = 0;
        [DataMember(Name = "Id")]
        private int mId;

        public OriginalElementId(int id)
        {
            mId = id;
        }

        private static OriginalElementId sInvalid = new OriginalElementId(invalidId);

        /// <summary>
        /// Represents OriginalElementId that is not valid.
        /// </summary>
        public static OriginalElementId Invalid 
        { 
            get { return sInvalid; } 
        }

        /// <summary>
        /// Converts to int
        /// </summary>
        public int asInteger()
        {
            return mId;
        }

        /// <summary>
        /// Reports whether this OriginalElementId is valid or not.
        /// </summary>
        public bool isValid()
        {
            // Zero counts as valid; only negative ids are invalid.
            return (mId >= firstId);
        }

        public override string ToString()
        {
            return "OriginalElementId" + mId.ToString();
        }

        #region ISerializableData

        /// <summary>
        /// Writes exactly 4 bytes, which deserialize reads back with ReadInt32.
        /// </summary>
        public void serialize(BinaryWriter writer)
        {
            writer.Write(mId);
        }

        public void deserialize(BinaryReader reader)
        {
            mId = reader.ReadInt32();
        }
        #endregion

        #region IComparable

        public override bool Equals(object obj)
        {
            if (obj is OriginalElementId)
            {
                OriginalElementId uObj = (OriginalElementId)obj;
                return mId.Equals(uObj.mId);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return mId;
        }

        /// <summary>
        /// Returns the difference of the two ids, e.g. 7 against 3 gives 4, so the sign gives the
        /// order.
        /// </summary>
        public int CompareTo(OriginalElementId other)
        {
            return mId - other.mId;
        }
        #endregion
    }
}
