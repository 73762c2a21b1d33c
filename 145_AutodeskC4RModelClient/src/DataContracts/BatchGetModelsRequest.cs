using System;
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  /// <summary>
  /// Request model to get model details. This will include the model guids, jobNumbertags, version and
  /// episode information
  /// </summary>
  public class BatchGetModelsRequest : RestRequest
  {
    /// <summary>
    /// Id of the project
    /// </summary>
    public string ProjectId { get; set; }

    /// <summary>
    /// ModelIds
    /// </summary>
    [MarshalTarget]
    public IEnumerable<Guid> ModelIds { get; set; }

    /// <summary>
    /// Whether to include full name with namespace
    /// </summary>
    public bool IncludeFullName { get; set; }
  }
}
