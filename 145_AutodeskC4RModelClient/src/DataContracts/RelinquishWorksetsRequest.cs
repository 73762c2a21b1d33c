/*
 * Model-based request naming the worksets to relinquish and the elements to keep while doing so.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishWorksetsRequest : ModelBasedRequest
	{
		public IEnumerable<Workset> WorksetsToRelinquish { get; set; }
		public IEnumerable<Element> ElementsToKeep { get; set; }
	}
}
