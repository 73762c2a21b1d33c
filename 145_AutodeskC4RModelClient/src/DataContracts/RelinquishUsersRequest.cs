/*
 * Model-based request that lists the integer ids of the users whose holdings are relinquished.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishUsersRequest : ModelBasedRequest
	{
		public IEnumerable<int> Users { get; set; }
	}
}
