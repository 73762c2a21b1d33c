/*
 * Result of an element checkout: owned and active details keyed by element id, the owned worksets,
 * any editing request placed, and the users.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CheckoutElementsResponse : ModelRestResponse
  {
    public IDictionary<long, CombinedElementInfo> ElementInformation { get; set; }
    public IEnumerable<OwnedWorkset> OwnedWorksets { get; set; }
    public EditingRequest EditingRequestPlaced { get; set; }
    public IEnumerable<User> Users { get; set; }
  }
}
