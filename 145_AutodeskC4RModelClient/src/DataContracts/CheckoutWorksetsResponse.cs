/*
 * Result of a workset checkout: element details keyed by element id, workset details keyed by
 * workset id, and the users.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CheckoutWorksetsResponse : ModelRestResponse
  {
    public IDictionary<long, CombinedElementInfo> ElementInformation { get; set; }
    public IDictionary<int, CombinedWorksetInfo> WorksetInformation { get; set; }
    public IEnumerable<User> Users { get; set; }
  }
}
