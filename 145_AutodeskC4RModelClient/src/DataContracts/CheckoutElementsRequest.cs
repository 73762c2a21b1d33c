/*
 * Model-scoped request listing the elements to check out, with flags for allowing an editing
 * request and for precheckout.
 */
using System.Collections.Generic;
using Autodesk.Extensions;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CheckoutElementsRequest : ModelBasedRequest
  {
    public IEnumerable<Element> ElementsToCheckout { get; set; }
    public bool EditingRequestAllowed { get; set; }
    public bool Precheckout { get; set; }
  }
}
