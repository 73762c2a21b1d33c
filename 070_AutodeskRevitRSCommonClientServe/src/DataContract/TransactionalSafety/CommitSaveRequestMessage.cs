/*
 * Commit step of a save. It inherits the session token, target version and episode data from
 * SaveRequestMessage and adds the data access token plus the save-as details: comment, folder and
 * model name. Every member travels as a message header; none goes in the body.
 */
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.TransactionalSafety
{
   [MessageContract]
   public class CommitSaveRequestMessage : SaveRequestMessage
   {
      [MessageHeader(Name = "DataAccessToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public ModelDataAccessToken DataAccessToken { get; set; }

      // Any required SaveAs info goes here
      [MessageHeader(Name = "Comment", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public string Comment { get; set; }

      [MessageHeader(Name = "FolderId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public string FolderId { get; set; }

      [MessageHeader(Name = "ModelName", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public string ModelName { get; set; }
   }
}
