/*
 * Holds a 16-bit user id as a value type, and UserTable uses it as an index into its name list.
 * Non-negative ids are real users, -1 means no one and -2 means unassigned. isValid accepts users
 * and NoOne but rejects Unassigned. The binary form is two bytes.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "UserId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public struct UserId :
		ISerializableData,
		IComparable<UserId>
	{
		private const short idNoOne = -1;
		private const short idUnassigned = -2;
		public const short firstId = 0;
		/// <summary>
		/// default(UserId) has mId 0, which is a real user id rather than Unassigned.
		/// </summary>
		private static UserId sUnassigned = new UserId(idUnassigned);
		private static UserId sNoOne = new UserId(idNoOne);
		[DataMember(Name = "Id")]
		private short mId;

		public UserId(short id)
		{ mId = id; }

		public UserId(UserId userId)
			: this(userId.mId) { }

		public static UserId Unassigned
		{ get { return sUnassigned; } }
		public static UserId NoOne
		{ get { return sNoOne; } }

		public short asShort()
		{ return mId; }
		public int asInt()
		{ return mId; }

		public override string ToString()
		{
			// For example, 7 prints "User7", and any negative value other than -1 prints
			// "Unassigned".
			if (mId >= 0)
			{
				return "User" + mId.ToString();
			}
			else if (mId == idNoOne)
			{
				return "NoOne";
			}
			else
			{
				return "Unassigned";
			}
		}

		public override Boolean Equals(Object obj)
		{
			if (obj is UserId)
			{
				UserId Z = (UserId)obj;
				return mId.Equals(Z.mId);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return mId;
		}

		public int CompareTo(UserId other)
		{
			// The shorts widen to int before subtracting, so -2 against 32767 gives -32769 without
			// overflow.
			return (mId - other.mId);
		}

		public Boolean isValid()
		{
			// NoOne counts as valid, so callers must still reject negatives before using the id as
			// an index.
			return (mId >= 0) || (mId == idNoOne);
		}

		public Boolean isNoOne()
		{
			return mId == idNoOne;
		}

		public Boolean isUnassigned()
		{
			return mId == idUnassigned;
		}
		public void serialize(BinaryWriter writer)
		{
			// Writes a short as two bytes, which ReadInt16 reads back.
			writer.Write(mId);
		}
		public void deserialize(BinaryReader reader)
		{
			mId = reader.ReadInt16();
		}
	}
}
