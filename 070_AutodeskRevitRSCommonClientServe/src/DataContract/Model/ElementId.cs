/*
 * Wraps an integer element id and gives it a one-Int32 binary form, value equality, ordering and
 * cloning. Any negative number counts as invalid, and -1 is the default.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [DataContract(Name = "ElementId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ElementId : ISerializableData, IComparable<ElementId>, ICloneable
    {
        /// <summary>
        /// The only state; the data contract and the binary form both carry just this value.
        /// </summary>
        [DataMember(Name = "Id")]
        private int mId = invalidId;

        public const int firstId = 0;
        public const int invalidId = -1;
        /// <summary>
        /// Shared instance returned by Invalid. Calling deserialize on it would change the value
        /// that every caller of Invalid sees.
        /// </summary>
        private static ElementId sInvalid = new ElementId(invalidId);

        public ElementId()
            : this(invalidId)
        {
        }
        public ElementId(int id)
        {
            mId = id;
        }
        public ElementId(ElementId elemId)
            : this(elemId.mId)
        {
        }

        public static ElementId Invalid
        {
            get { return sInvalid; }
        }

        public int asInteger()
        {
            return mId;
        }
        /// <summary>
        /// Zero (firstId) and above are valid; -1 and every other negative number are not.
        /// </summary>
        public bool isValid()
        {
            return mId >= 0;
        }

        public override string ToString()
        {
            return "ElementId" + mId.ToString();
        }

        public void serialize(BinaryWriter writer)
        {
            writer.Write(mId);
        }

        public void deserialize(BinaryReader reader)
        {
            mId = reader.ReadInt32();
        }

        /// <summary>
        /// Equal only to another ElementId with the same integer; null or any other type gives
        /// false. GetHashCode returns the integer itself, which matches this rule.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as ElementId;
            return (null == other || !mId.Equals(other.mId)) ? false : true;
        }

        public override int GetHashCode()
        {
            return mId;
        }

#region IComparable<ElementId> Members

        /// <summary>
        /// A null other sorts first, so this instance compares greater. Otherwise the sign of the
        /// difference decides the order: 3 against 7 gives -4.
        /// </summary>
        public int CompareTo(ElementId other)
        {
            if (other == null)
            {
                return 1;
            }
            else
            {
                return mId - other.mId;
            }
        }
#endregion

#region ICloneable Members

        public Object Clone()
        {
            return new ElementId(this.asInteger());
        }

#endregion
    }
}
