/*
 * Model-based request that lists the elements to relinquish.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishElementsRequest : ModelBasedRequest
	{
		public IEnumerable<Element> ElementsToRelinquish { get; set; }
	}
}
