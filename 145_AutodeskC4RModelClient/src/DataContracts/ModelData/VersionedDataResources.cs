/*
 * Holds the DataResource entries recorded under one timeline version and episode GUID.
 */
namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	using System;
	using System.Collections.Generic;

	public class VersionedDataResources
	{
		public uint TimelineVersion { get; set; }
		public Guid EpisodeGuid { get; set; }
		public List<DataResource> Resources { get; set; }
	}
}
