/*
 * Wraps an integer transaction id as a data-contract class whose binary form is four bytes.
 * Negative values mean invalid, a parameterless instance starts at -1, and First gives 0.
 * Equality, hashing and ordering use only the integer, and a null counterpart sorts lower.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [DataContract(Name = "TransactionId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class TransactionId :
        ISerializableData,
        IComparable<TransactionId>

    {
        private const int firstId = 0;
        private const int invalidId = -1;
        /// <summary>
        /// Invalid returns this shared instance, and deserialize overwrites mId in place, so it
        /// must never be deserialized into.
        /// </summary>
        private static TransactionId sInvalid = new TransactionId(invalidId);
        [DataMember(Name = "Id")]
        private int mId = invalidId;

        public TransactionId()
        { }

        public TransactionId(int id)
        { mId = id; }

        public TransactionId(TransactionId transId)
            : this(transId.mId) { }

        /// <summary>
        /// Each call returns a new instance, unlike Invalid.
        /// </summary>
        public static TransactionId First
        { get { return new TransactionId(firstId); } }
        public static TransactionId Invalid
        { get { return sInvalid; } }

        public int asInteger()
        { return mId; }

        /// <summary>
        /// Any non-negative id is valid, including the 0 from First.
        /// </summary>
        public Boolean isValid()
        { return mId >= 0; }
        public void serialize(BinaryWriter writer)
        { 
            // BinaryWriter writes the int as four little-endian bytes, and deserialize reads the
            // same four back.
            writer.Write(mId);
        }
        public void deserialize(BinaryReader reader)
        { 
            mId = reader.ReadInt32();
        }

        public int CompareTo(TransactionId otherTransId)
        {
            // A null other compares as smaller, so this instance sorts after null.
            if (otherTransId == null)
            {
                return 1;
            }
            else
            {
                // Orders by id difference: for example, 3 against 5 gives -2.
                return (mId - otherTransId.mId);
            }
        }

        public override bool Equals(Object obj)
        {
            TransactionId I = obj as TransactionId;
        
            if (I == null)
            {
                return false;
            }
            else
            {
                return mId.Equals(I.mId);
            }
        }

        public override int GetHashCode()
        {
            return mId;
        }

        public override string ToString()
        {
            return String.Format("TransactionId({0})", mId);
        }
    }
}
