using System;

// ReSharper disable once CheckNamespace

namespace Autodesk.C4R.Model.Client.DataContracts
{
	/// <summary>
	/// Points at one stored revision of a resource. Number and revision are unsigned, so a cast to
	/// int can turn large values negative; keep them as uint when comparing or storing.
	/// </summary>
	public class ModelResource
	{
		/// <summary>
		/// The revision number of the resource within a field. Guaranteed to be in allowed range of uint.
		/// </summary>
		public uint ResourceRevision { get; set; }

		/// <summary>
		/// The unique identifier within a field. Guaranteed to be in allowed range of uint. For resource types which are represented by
		/// multiple files in the store, this ID is shared across all such files. Use <see cref="ResourceFileName"/> to look up a certain
		/// representation of a resource in the store.
		/// </summary>
		public uint ResourceNumber { get; set; }

		/// <summary>
		/// The name of the file to use to access the resource. For resource types which are represented by
		/// multiple files in the store, this is the representation returned. Use <see cref="ITsaResourceIndexing.GetFileInfos"/>
		/// to see all of the possible filenames.
		/// </summary>
		public string ResourceFileName { get; set; }

		/// <summary>
		/// The latest query episode in which this resource was used. May have the value <c>Guid.Empty</c> if the resource was written while
		/// operating in workset query v1 backward compatibility mode.
		/// </summary>
		public Guid LatestEpisodeGuid { get; set; }
	}
}
