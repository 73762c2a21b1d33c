using System.ServiceModel; 

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken
{
   /// <summary>
   /// Each message which sent by a service instance context user corresponds to a user session.
   /// Session token, is an identity of such a user session, user should always associate the session
   /// token with every service operation message in order for the server to provide the service to the user.
   /// </summary>
   [MessageContract]
   public class ModelSessionTokenRequestMessage
   {
      /// <summary>
      /// Its header name differs from the plain token's header, so both message kinds can coexist
      /// in one namespace.
      /// </summary>
      [MessageHeader(Name = "ModelSessionToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.SessionToken")]
      public ServiceModelSessionToken SessionToken { get; set; }
      
      public override string ToString()
      {
          return string.Format(
              "ModelSessionTokenRequestMessage(SessionToken={0})",
              (this.SessionToken == null ? string.Empty : this.SessionToken.ToString()));
      }

       /// <summary>
       /// The token stays null until set. ToString handles that case, but subclasses that read it
       /// must check for null.
       /// </summary>
       public ModelSessionTokenRequestMessage()
       {
           this.SessionToken = null;
       }
   }
}
