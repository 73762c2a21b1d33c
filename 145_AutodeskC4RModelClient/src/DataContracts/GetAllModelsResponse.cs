/*
 * Response carrying the models found; Models has the MarshalTarget attribute, as ModelIds does in
 * BatchGetModelsRequest.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetAllModelsResponse : RestResponse
  {
    /// <summary>
    /// Models
    /// </summary>
    [MarshalTarget]
    public IEnumerable<Model> Models { get; set; }
  }
}
