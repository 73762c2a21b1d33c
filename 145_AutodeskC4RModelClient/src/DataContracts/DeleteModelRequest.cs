using System;
using Autodesk.Http;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  /// <summary>
  /// ProjectId is a Guid here, while other requests carry it as a string.
  /// </summary>
  public class DeleteModelRequest : RestRequest
  {
    /// <summary>
    /// Id of the project
    /// </summary>
    public Guid ProjectId { get; set; }

    public Guid ModelId { get; set; }
  }
}
