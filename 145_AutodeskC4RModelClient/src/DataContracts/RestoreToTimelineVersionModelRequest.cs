/*
 * Model-based request to restore to a timeline version, with a comment and a full-name flag.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RestoreToTimelineVersionModelRequest : ModelBasedRequest
	{
		public int ToTimelineVersion { get; set; }
		public string Comment { get; set; }
		public bool IncludeFullName { get; set; }
	}
}
