using System;

namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	// ReSharper disable once InconsistentNaming This follows the existing naming conventions for the project.
	public class DataAccessToken
	{
		/// <summary>
		/// Returned with ReadDataResponse, pairing an access id with the creation episode.
		/// </summary>
		public Guid AccessGuid { get; set; }
		public Guid ModelCreationEpisode { get; set; }
	}
}
