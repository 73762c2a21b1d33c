/*
 * An editing request: its guid, the requestor's id, the request time, and the owned elements it
 * asks for.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class EditingRequest
  {
    public Guid RequestGuid { get; set; }
    public int RequestorId { get; set; }
    public DateTime DateRequested { get; set; }
    public IEnumerable<OwnedElement> Elements { get; set; }
  }
}
