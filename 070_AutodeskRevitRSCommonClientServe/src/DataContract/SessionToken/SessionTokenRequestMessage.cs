/*
 * Message contract that carries a ServiceSessionToken as a header named SessionToken. ToString
 * prints an empty token part when no token is set.
 */
using System.ServiceModel; 

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken
{
   [MessageContract]
   public class SessionTokenRequestMessage
   {
      [MessageHeader(Name = "SessionToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.SessionToken")]
      public ServiceSessionToken SessionToken { get; set; }

      public override string ToString()
      {
          return string.Format(
              "SessionTokenRequestMessage(SessionToken={0})",
              (this.SessionToken == null ? string.Empty : this.SessionToken.ToString()));
      }
   }
}
