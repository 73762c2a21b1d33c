/*
 * Response for model deletion; it adds no members to RestResponse.
 */
using Autodesk.Http;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class DeleteModelResponse : RestResponse
  {
  }
}
