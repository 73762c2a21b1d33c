/*
 * Reply to a committed save. The model identity and creation episode go in headers, while the map
 * from resource path to resource info is the single body member.
 */
using System.ServiceModel;
using System.Collections.Generic;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.TransactionalSafety
{
   [MessageContract]
   public class CommitSaveResponseMessage
   {
      [MessageHeader(Name = "ModelIdentity", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public ModelIdentity ModelIdentity { get; set; }

      /// <summary>
      /// Order=0 fixes its position in the body; as the only body member, it makes up the whole
      /// body.
      /// </summary>
      [MessageBodyMember(Order=0, Name="ResourcePathInfoList", Namespace="http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public IDictionary<string, ModelDataResourceInfo> ResourcePathInfoList { get; set; }

      [MessageHeader(Name = "CreationDate", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.TransactionalSafety")]
      public EpisodeGuid CreationDate { get; set; }
   }
}
