/*
 * Specializes a GUID-based permission id for worksets, reusing the base class for storage,
 * comparison and hashing. Equality requires both sides to be WorksetPermissionId. The PermissionId
 * comparison overload routes workset ids to the typed overload. Invalid is a shared instance built
 * from GUIDValue.Invalid.
 */
using System; 
using System.Runtime.Serialization;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "WorksetPermissionId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public class WorksetPermissionId : PermissionId, IComparable<WorksetPermissionId>
	{
		private static WorksetPermissionId sInvalid = new WorksetPermissionId(GUIDValue.Invalid);

		public static WorksetPermissionId Invalid
		{
			get
			{
				return sInvalid;
			}
		}
		/// <summary>
		/// Static check; passing null throws NullReferenceException.
		/// </summary>
		public static Boolean isValid(WorksetPermissionId worksetPermissionId)
		{
            return worksetPermissionId.GUIDValue.isValid();
		}
		public WorksetPermissionId(GUIDValue guid)
			:base(guid)
		{}

		public WorksetPermissionId(WorksetPermissionId elemId)
			: base(elemId.mGuid)
		{}

		public WorksetPermissionId()
		{}

        /// <summary>
        /// Copies only the GUID value into this existing object.
        /// </summary>
        public void assign(WorksetPermissionId other)
		{
			this.GUIDValue = other.GUIDValue;
		}

		public int CompareTo(WorksetPermissionId other)
		{
			if (other == null)
			{
				return 1;
			}
			return base.CompareTo(other);
		}

		public override int CompareTo(PermissionId other)
		{
			if (other == null)
			{
				return 1;
			}
			// A workset id goes through the typed overload, and any other PermissionId falls back
			// to the base comparison.
			WorksetPermissionId thisWorksetPermId = other as WorksetPermissionId;
			if (thisWorksetPermId != null)
			{
				return CompareTo(thisWorksetPermId);
			}
			else
			{
				return base.CompareTo(other);
			}
		}

		public override Boolean Equals (Object obj)
		{
			WorksetPermissionId Z = obj as WorksetPermissionId;
			// A plain PermissionId with the same GUID is never equal here, because the cast to
			// WorksetPermissionId fails.
			return (Z == null) ? false : base.Equals(Z);
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
		public override string ToString()
		{
			return String.Format("WorksetPermissionId({0})", base.ToString());
		}

		public override Object Clone()
		{
			// The copy constructor passes the other id's GUID to the base.
			return new WorksetPermissionId(this);
		}
	}
}
