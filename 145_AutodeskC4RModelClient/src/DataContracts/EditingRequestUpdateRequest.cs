/*
 * Model-scoped request that sets an editing request's status and names elements to exclude;
 * RequestId is marked MarshalIgnore, unlike the other members.
 */
using System;
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class EditingRequestUpdateRequest : ModelBasedRequest
  {
    [MarshalIgnore]
    public Guid RequestId { get; set; }

    public EditingRequestStatus RequestStatus { get; set; }
    public IEnumerable<long> ElementIdsToExclude { get; set; }
  }
}
