/*
 * Groups the elements to check out with the elements to relinquish.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class ElementOwnershipUpdates
  {
    public IEnumerable<Element> Checkout { get; set; }
    public IEnumerable<Element> Relinquish { get; set; }
  }
}
