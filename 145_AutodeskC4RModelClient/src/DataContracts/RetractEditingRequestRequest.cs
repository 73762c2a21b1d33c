/*
 * Model-based request naming, by GUID, the editing request to retract.
 */
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RetractEditingRequestRequest : ModelBasedRequest
	{
		public Guid RequestId { get; set; }
	}
}
