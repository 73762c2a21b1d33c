/*
 * Base request for the save steps. It adds headers for the target version, a first-pass flag for
 * creating a new central model, the latest episode GUID and the client model GUID on top of the
 * inherited model session token header.
 */
using System.ServiceModel;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model; 
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken; 

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.TransactionalSafety
{
   [MessageContract]
   public class SaveRequestMessage : ModelSessionTokenRequestMessage
   {
      /// <summary>
      /// The header is named Version while the property is TargetVersion; the header name is what
      /// appears in the message.
      /// </summary>
      [MessageHeader(Name = "Version", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public VersionNumber TargetVersion { get; set; }

      [MessageHeader(Name = "FirstPassForCreateNewCentral", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public bool FirstPassForCreateNewCentral { get; set; }

      [MessageHeader(Name = "LatestEpisodeGuid", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public EpisodeGuid LatestEpisodeGuid { get; set; }

      [MessageHeader(Name = "ClientModelGuid", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public GUIDValue ClientModelGuid { get; set; }
   }
}
