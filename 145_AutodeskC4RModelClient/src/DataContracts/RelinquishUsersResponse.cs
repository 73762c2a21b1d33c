/*
 * Result of relinquishing users: the element and workset ownership that remains, the users
 * involved, any updated editing requests, and the GUIDs of deleted requests.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishUsersResponse : ModelRestResponse
	{
		public IEnumerable<OwnedElement> OwnedElements { get; set; }
		public IEnumerable<OwnedWorkset> OwnedWorksets { get; set; }
		public IEnumerable<User> Users { get; set; }
		public IEnumerable<EditingRequest> UpdatedRequests { get; set; }
		public IEnumerable<Guid> DeletedRequests { get; set; }
	}
}
