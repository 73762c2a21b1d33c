/*
 * Result of a versioned data read: the base and target versions, each with a timeline counterpart,
 * flags about the target, and a data access token.
 */
namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	using System.Collections.Generic;

	public class ReadDataResponse : ModelRestResponse
	{
		public int BaseVersion { get; set; }
		public int BaseTimelineVersion { get; set; }
		public int TargetVersion { get; set; }
		public int TargetTimelineVersion { get; set; }
		public bool IsTargetActive { get; set; }
		public bool IsTargetLatest { get; set; }
		public bool ClientHadSwcWithoutSaveError { get; set; }
		/// <summary>
		/// Groups of versioned resources, keyed by integer.
		/// </summary>
		public IDictionary<int, VersionedDataResources> DataResources { get; set; }
		public DataAccessToken DataAccessToken { get; set; }
	}
}
