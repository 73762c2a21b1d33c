/*
 * Timeline entry created by a restore: its version and optional parent, an integer operation, the
 * acting user's identifiers and names, a time, and a comment.
 */
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RestoreToTimelineVersionModelResponse : ModelRestResponse
	{
		public int TimelineVersion { get; set; }
		/// <summary>
		/// Nullable, so an entry can come back without a parent version.
		/// </summary>
		public int? ParentTimelineVersion { get; set; }
		public int Operation { get; set; }
		public string UserName { get; set; }
		public string SSOUserId { get; set; }
		public DateTime Time { get; set; }
		public string Comment { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
	}
}
