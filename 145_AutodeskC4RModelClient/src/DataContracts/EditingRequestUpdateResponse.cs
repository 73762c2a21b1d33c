/*
 * Result of an editing-request update: the request id, a message, the users, the owned elements,
 * the updated requests, and the guids of deleted requests.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class EditingRequestUpdateResponse : ModelRestResponse
  {
    public Guid RequestId { get; set; }
    public string UpdateMessage { get; set; }

    public IEnumerable<User> Users { get; set; }
    public IEnumerable<OwnedElement> OwnedElements { get; set; }
    public IEnumerable<EditingRequest> UpdatedRequests { get; set; }
    public IEnumerable<Guid> DeletedRequests { get; set; }
  }
}
