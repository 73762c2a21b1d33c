/*
 * Wraps an integer workset id as a cloneable class. It defaults to -1 (invalid), so a default
 * WorksetPermissionRecord carries no real workset, and non-negative ids are valid. Equality,
 * hashing and ordering use only the integer, and the binary form is four bytes.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;


namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "WorksetId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public class WorksetId : ISerializableData,
							IComparable<WorksetId>,
							ICloneable
	{
		[DataMember(Name = "Id")]
		private int mId;
        public const int invalidId = -1;
        public const int firstId = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorksetId"/> class.
		/// WorksetId initializes to Invalid, this is important for WorksetPermissionRecord.
		/// </summary>
		public WorksetId()
			:this(invalidId)
		{}

		public WorksetId(int id)
		{
			mId = id;
		}

		public WorksetId(WorksetId worksetId)
			:this(worksetId.mId)
		{}

		/// <summary>
		/// Every caller of Invalid shares this instance, and deserialize overwrites mId in place,
		/// so this instance must never be read into.
		/// </summary>
		private static WorksetId sInvalid = new WorksetId(invalidId);

		public static WorksetId Invalid
		{
			get
			{
				return sInvalid;
			}
		}

		public int asInteger()
		{
			return mId;
		}

		public Boolean isValid()
		{
			return (mId >= 0);
		}

		public override string ToString()
		{
			// For example, id 4 gives "WorksetId4".
			return "WorksetId" + mId.ToString();
		}
		public void serialize(BinaryWriter writer)
		{
			writer.Write(mId);
		}
		public void deserialize(BinaryReader reader)
		{
			mId = reader.ReadInt32();
		}
		public override Boolean Equals(Object obj)
		{
			WorksetId Z = obj as WorksetId;
			if (Z == null)
			{
				return false;
			}
			return mId.Equals(Z.mId);
		}

		public override int GetHashCode()
		{
			return mId;
		}

		public int CompareTo(WorksetId other)
		{
			// A null other sorts lower. Otherwise the ids are ordered by their difference, so 2
			// against 9 gives -7.
			if (other == null)
			{
				return 1;
			}
			return (mId - other.mId);
		}
		public Object Clone()
		{
			// Returns a separate object, which WorksetPermissionRecord relies on so that later
			// changes to the caller's id do not reach the record.
			return new WorksetId(this);
		}
	}
}
