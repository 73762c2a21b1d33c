/*
 * Result of relinquishing worksets. Combined element info is keyed by long and combined workset
 * info by int, together with the users involved, updated editing requests and deleted request
 * GUIDs.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishWorksetsResponse : ModelRestResponse
	{
		public IDictionary<long, CombinedElementInfo> ElementInformation { get; set; }
		public IDictionary<int, CombinedWorksetInfo> WorksetInformation { get; set; }
		public IEnumerable<User> Users { get; set; }
		public IEnumerable<EditingRequest> UpdatedRequests { get; set; }
		public IEnumerable<Guid> DeletedRequests { get; set; }
	}
}
