/*
 * Reply message whose only content is a data access token, sent as a header in the
 * transactional-safety namespace.
 */
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.TransactionalSafety
{
   [MessageContract]
   public class BeginSaveResponseMessage
   {
      [MessageHeader(Name = "DataAccessToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public ModelDataAccessToken DataAccessToken { get; set; }
   }
}
