/*
 * Holds permission info for a workset, owned by a UserId and built on the PermissionInfo base. Its
 * grant date is fixed at invalid, and setting it does nothing. Comparison, equality and cloning
 * follow WorksetPermissionId: the typed overloads route to the base, and equality needs both sides
 * to be workset info.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "WorksetPermissionInfo", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public class WorksetPermissionInfo : PermissionInfo, IComparable<WorksetPermissionInfo>
	{
		public WorksetPermissionInfo(UserId owner)
			:base(owner)
		{}

		public WorksetPermissionInfo(WorksetPermissionInfo permInfo)
			:base(permInfo)
		{}

		public WorksetPermissionInfo()
		{}

		/// <summary>Workset permissions carry no grant date.</summary>
		public override EpisodeId GrantDate
		{
			// Reads always return EpisodeId.Invalid.
			get { return EpisodeId.Invalid; }
			// The setter discards its value, so assignments made through the base type have no
			// effect here.
			set { }
		}

		public override string ToString()
		{
			// mUserId is the owner that the base class holds.
			return "WorksetPermissionInfo" + mUserId.ToString();
		}

		public int CompareTo(WorksetPermissionInfo other)
		{
			if (other == null)
			{
				return 1;
			}
			return base.CompareTo(other);
		}

		public override int CompareTo(PermissionInfo other)
		{
			if (other == null)
			{
				return 1;
			}
			// Workset info goes through the typed overload, and other PermissionInfo falls back to
			// the base comparison.
			WorksetPermissionInfo thisWorksetPermInfo = other as WorksetPermissionInfo;
			if (thisWorksetPermInfo != null)
			{
				return CompareTo(thisWorksetPermInfo);
			}
			else
			{
				return base.CompareTo(other);
			}
		}

		public override Boolean Equals(Object obj)
		{
			WorksetPermissionInfo Z = obj as WorksetPermissionInfo;
			// A plain PermissionInfo never equals a WorksetPermissionInfo here.
			return (Z == null) ? false : base.Equals(Z);
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		/// <summary>
		/// Clone this instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return new WorksetPermissionInfo(this);
		}
	}
}
