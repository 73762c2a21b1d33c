/*
 * Pairs the elements and the worksets owned in a model, each kept as a sequence.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class Ownership
	{
		public IEnumerable<OwnedElement> OwnedElements { get; set; }
		public IEnumerable<OwnedWorkset> OwnedWorksets { get; set; }
	}
}
