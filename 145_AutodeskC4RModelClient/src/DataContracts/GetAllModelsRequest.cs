using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetAllModelsRequest : RestRequest
  {
    /// <summary>
    /// Id of the project
    /// </summary>
    public string ProjectId { get; set; }

    /// <summary>
    /// Whether to include deleted models
    /// </summary>
    public bool IncludeDeletedModels { get; set; }

    /// <summary>
    /// The external service specification format name.
    /// </summary>
    public string ExternalService { get; set; }

    /// <summary>
    /// Model Ids to retrieve
    /// </summary>
    public ICollection<string> Ids { get; set; }

    /// <summary>
    /// The source guid.
    /// </summary>
    public string Source { get; set; }
  }
}
