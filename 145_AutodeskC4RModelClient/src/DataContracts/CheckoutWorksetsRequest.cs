using System.Collections.Generic;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CheckoutWorksetsRequest : ModelBasedRequest
  {
    /// <summary>
    /// Worksets to request; the outcome for each is reported in the response by workset id.
    /// </summary>
    public IEnumerable<Workset> WorksetsToCheckout { get; set; }

    /// <summary>
    /// set the submitted modelstate to match the requested action or error out (for default workset operations)
    /// </summary>
    [MarshalIgnore]
    public bool AllOrNone { get; set; }
  }
}
