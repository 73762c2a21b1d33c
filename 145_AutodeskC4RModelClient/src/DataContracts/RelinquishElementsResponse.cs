/*
 * Result of relinquishing elements: the changed element ownership, the users involved, any editing
 * requests that changed, and the GUIDs of deleted requests.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishElementsResponse : ModelRestResponse
	{
		public IEnumerable<OwnedElement> UpdatedOwnedElements { get; set; }
		public IEnumerable<User> Users { get; set; }
		public IEnumerable<EditingRequest> UpdatedRequests { get; set; }
		public IEnumerable<Guid> DeletedRequests { get; set; }
	}
}
