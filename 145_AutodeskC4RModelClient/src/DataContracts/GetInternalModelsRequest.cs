using Autodesk.Http;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  /// <summary>
  /// Only the project id is sent.
  /// </summary>
  public class GetInternalModelsRequest : RestRequest
  {
    /// <summary>
    /// Id of the project
    /// </summary>
    public string ProjectId { get; set; }
  }
}
